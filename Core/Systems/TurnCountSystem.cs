/*
 * At every turn end, adds one to the Count of each entity's TurnCounter component, for example
 * from 4 to 5. The query is taken from the instance pool on each call and returned after the loop.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class TurnCountSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
        }

        public void ProcessEffect(TurnEndEffect effect)
        {
            EntityQuery turnQuery = CreateTurnQuery();
            foreach (Entity entity in Finder.FindEntities(turnQuery))
            {
                entity.GetComponent<TurnCounter>().Count++;
            }
            Instances.Return(turnQuery);
        }

        private EntityQuery CreateTurnQuery()
        {
            return HasComponentQuery.GetInstance<TurnCounter>(Instances);
        }
    }
}
