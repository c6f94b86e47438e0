/*
 * At game start, queues draws from the superpower pool for every hand. HandQuery is built once per
 * instance and finds entities that have Hand, SuperpowerPoolAssociation and DrawConfig. For each
 * hand, DrawConfig.InitialDrawsFromSuperpowerPool gives how many DrawCardFromSuperpowerPoolEffect
 * instances to queue. Each one points at the hand and at the associated pool entity.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    // Adds effects for drawing cards from the superpower pool at the start of the game.
    public class DrawInitialSuperpowerSystem : EffectSystem
    {
        [Inject] public EffectCollection Effects { private get; set; }
        [Inject] public EntityFinder Finder { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }

        private static EntityQuery CreateHandQuery()
        {
            var query = new CompositeAllQuery();
            query.AddQuery(new HasComponentQuery(typeof(Hand)));
            query.AddQuery(new HasComponentQuery(typeof(SuperpowerPoolAssociation)));
            query.AddQuery(new HasComponentQuery(typeof(DrawConfig)));
            return query;
        }

        /// <summary>
        /// The static factory touches no injected member, so it can run in a field initializer
        /// before injection.
        /// </summary>
        private readonly EntityQuery HandQuery = CreateHandQuery();

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<StartGameEffect>(ProcessEffect);
        }

        public void ProcessEffect(StartGameEffect effect)
        {
            var handEntities = Finder.FindEntities(HandQuery);
            foreach (var handEntity in handEntities)
            {
                DrawCardsFromSuperpowerPool(handEntity);
            }
        }

        private void DrawCardsFromSuperpowerPool(Entity handEntity)
        {
            var poolRef = handEntity.GetComponent<SuperpowerPoolAssociation>();
            var drawConfig = handEntity.GetComponent<DrawConfig>();
            var draws = drawConfig.InitialDrawsFromSuperpowerPool;
            // A count of zero or less queues nothing; with 3, three separate effects are queued.
            for (var i = 0; i < draws; i++)
            {
                AddDrawCardFromSuperpowerPoolEffect(handEntity, poolRef);
            }
        }

        private void AddDrawCardFromSuperpowerPoolEffect(
            Entity handEntity,
            SuperpowerPoolAssociation poolRef)
        {
            // Each draw is a fresh instance from the InstanceManager pool, with its two ids set
            // before it is queued.
            var drawEffect = InstanceManager.Acquire<DrawCardFromSuperpowerPoolEffect>(true);
            drawEffect.SuperpowerPoolId = poolRef.SuperpowerPoolEntityId;
            drawEffect.HandId = handEntity.Id;
            // Each draw is passed to AddGroup on its own, so 3 draws make 3 calls.
            Effects.AddGroup(drawEffect);
        }
    }
}
