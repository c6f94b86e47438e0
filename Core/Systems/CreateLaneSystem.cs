/*
 * On each turn start, finds every entity with a CreateLane component and creates lanes for those
 * whose TurnNumber equals the current turn count. Each such lane gets the requested type and the
 * component's combat order index. A CreateLaneRecord is then written with the new lane's id and
 * the asset id. The query is taken from the instance manager's pool and returned after the lanes
 * are made.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class CreateLaneSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public TurnCountGetter TurnCountGetter { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnStartEffect>(ProcessRecord);
        }

        private void ProcessRecord(TurnStartEffect effect)
        {
            var query = HasComponentQuery.GetInstance<CreateLane>(Instances);
            var entities = Finder.FindEntities(query);

            CreateLanesForEntities(entities);
            // The query is returned only after CreateLanesForEntities has finished iterating the
            // results it produced.
            Instances.Return(query);
        }

        private void CreateLanesForEntities(IEnumerable<Entity> entities)
        {
            int turn = TurnCountGetter.GetTurnCount();
            foreach (var entity in entities)
            {
                var createLaneComponent = entity.GetComponent<CreateLane>();
                // For example, an entity whose TurnNumber is 3 matches this query at every turn
                // start but creates its lane only when the turn count is 3; the CreateLane
                // component is not removed here.
                if (turn == createLaneComponent.TurnNumber)
                    CreateLane(createLaneComponent);
            }
        }

        private void CreateLane(CreateLane createLaneComponent)
        {
            var newLane = LaneUtils.CreateLane(Model, createLaneComponent.LaneType);
            var lane = newLane.GetComponent<Lane>();
            // LaneIndex becomes the new lane's combat order position.
            lane.CombatOrderIndex = createLaneComponent.LaneIndex;

            var record = History.AddRecord<CreateLaneRecord>();
            record.LaneId = newLane.Id;
            record.AssetId = createLaneComponent.AssetId;
        }
    }
}
