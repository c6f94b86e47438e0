/*
 * Handles a DeathByDeckEffect by asking LossProccessor to find the losing player and process the
 * loss. Candidates are entities that have Player, DeckAssociation and DiesWhenDrawingOnEmpyDeck
 * components and pass PlayerWithEmptyDeckQuery. They are ordered by PlayerByDeckComparer, which
 * puts entities with Plants first.
 */
namespace BravoNor.Core.Systems
{
    using System.Collections;

    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;
    using BravoNor.Engine.Queries;

    public class LoseByDeckSystem : EffectSystem
    {
        [Inject]
        public LossProccessor LossProccessor
        {
            private get;
            set;
        }

        /// <summary>
        /// Comparer and query are built once per system instance and reused for every
        /// DeathByDeckEffect.
        /// </summary>
        private readonly IComparer PlayerComparer = new PlayerByDeckComparer();

        private readonly EntityQuery PlayerQuery = CreatePlayerDeckQuery();

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DeathByDeckEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(DeathByDeckEffect effect)
        {
            Entity losingPlayer = this.LossProccessor.FindLosingPlayer(this.PlayerQuery, this.PlayerComparer);
            this.LossProccessor.ProcessPotentialLoss(losingPlayer);
        }

        /// <summary>
        /// Static because it runs from a field initializer, where instance members cannot be
        /// referenced.
        /// </summary>
        private static EntityQuery CreatePlayerDeckQuery()
        {
            CompositeAllQuery query = new CompositeAllQuery();
            query.AddQuery(new HasComponentQuery(typeof(Player)));
            query.AddQuery(new HasComponentQuery(typeof(DeckAssociation)));
            query.AddQuery(new HasComponentQuery(typeof(DiesWhenDrawingOnEmpyDeck)));
            query.AddQuery(new PlayerWithEmptyDeckQuery());
            return query;
        }
    }
}
