/*
 * On each death check, turns the DeadlyDamage marker on in-lane entities into MarkedForDeath.
 * CardQuery is built once per instance. Each match gets MarkedForDeath and loses DeadlyDamage, so
 * later checks do not find it again.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class DeadlyDamageDeathSystem : EffectSystem
    {
        [Inject] public EntityFinder Finder { private get; set; }

        private readonly EntityQuery CardQuery = CreateCardQuery();

        private static EntityQuery CreateCardQuery()
        {
            var hasDeadlyDamageQuery = new HasComponentQuery(typeof(DeadlyDamage));
            var inLaneQuery = new InLaneQuery();
            // Both sub-queries go into an all-of composite, so an entity with DeadlyDamage that is
            // not in a lane keeps its marker and is not marked for death.
            var cardQuery = new CompositeAllQuery();
            cardQuery.AddQuery(hasDeadlyDamageQuery);
            cardQuery.AddQuery(inLaneQuery);
            return cardQuery;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<CheckDeathEffect>(ProcessEffect);
        }

        public void ProcessEffect(CheckDeathEffect effect)
        {
            var entities = Finder.FindEntities(CardQuery);
            foreach (var entity in entities)
            {
                entity.GetOrAddComponent<MarkedForDeath>();
                entity.RemoveComponent<DeadlyDamage>();
            }
        }
    }
}
