/*
 * On each damage effect, finds players whose health is zero, picks one as the loser and passes it
 * to the loss processor. The loss processor queues a loss for that player or does nothing when no
 * player matched. When more than one player is at zero, the comparer below decides which one comes
 * first and so loses.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using System.Collections;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    public class LoseByHealthSystem : EffectSystem
    {
        [Inject]
        public LossProccessor LossProccessor { private get; set; }

        private readonly IComparer PlayerComparer = new PlayerByHealthComparer();
        /// <summary>
        /// Built once per system and reused for every damage effect; it matches entities that have
        /// a Player component and also satisfy the zero-health check.
        /// </summary>
        private readonly EntityQuery PlayerQuery = CreatePlayerHealthQuery();

        private static EntityQuery CreatePlayerHealthQuery()
        {
            CompositeAllQuery query = new CompositeAllQuery();
            query.AddQuery(new HasComponentQuery(typeof(Player)));
            query.AddQuery(new ZeroHealthQuery());
            return query;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(ProcessEffect);
        }

        public void ProcessEffect(DamageEffect effect)
        {
            // Returns null when no player is at zero health; ProcessPotentialLoss then does
            // nothing.
            Entity losingPlayer = LossProccessor.FindLosingPlayer(PlayerQuery, PlayerComparer);
            LossProccessor.ProcessPotentialLoss(losingPlayer);
        }
    }

    /// <summary>
    /// Puts an entity with a Zombies component ahead of one without (Compare returns -1), so a
    /// Zombies player at zero health is the one picked to lose.
    /// </summary>
    public class PlayerByHealthComparer : Comparer<Entity>
    {
        public override int Compare(Entity player1, Entity player2)
        {
            bool player1IsZombies = player1.HasComponent<Zombies>();
            bool player2IsZombies = player2.HasComponent<Zombies>();
            if (player1IsZombies && player2IsZombies)
            {
                return 0;
            }
            else if (!player1IsZombies)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
