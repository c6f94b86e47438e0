/*
 * Randomly permutes the lane positions of all face-down entities, the gravestones. It finds them
 * and stores each one's first lane id, then runs a Fisher-Yates pass driven by MtRandom. Every
 * swap in the list is mirrored by swapping the two entities' lane placements through LaneModifier.
 * Finally it writes one ShuffleGravestoneRecord per gravestone with its old lane, new lane and
 * order in lane. Original lanes must be captured before any swap, because the swaps rewrite each
 * entity's LaneElement.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    public class ShuffleGravestonesSystem : EffectSystem
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        [Inject]
        public EntityModel EntityModel { private get; set; }
        [Inject]
        public EntityFinder EntityFinder { private get; set; }
        [Inject]
        public MtRandom MtRandom { private get; set; }
        [Inject]
        public LaneModifier LaneModifier { private get; set; }
        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ShuffleGravestonesEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(ShuffleGravestonesEffect effect)
        {
            // The query comes from InstanceManager and is handed back at the end of this method.
            HasComponentQuery query = HasComponentQuery.GetInstance<FaceDown>(InstanceManager);
            List<Entity> gravestoneEntities = EntityFinder.FindEntities(query);
            // Captured before ShufflePositions moves anything; reading lanes afterwards would give
            // the new positions.
            Dictionary<int, int> originalLanes = StoreOriginalLanes(gravestoneEntities);
            ShufflePositions(gravestoneEntities);
            RecordNewPositions(gravestoneEntities, originalLanes, effect);
            InstanceManager.Return(query);
        }

        // Fisher-Yates Shuffle: https://stackoverflow.com/questions/273313/randomize-a-listt/1262619#1262619
        private void ShufflePositions(List<Entity> gravestoneEntities)
        {
            // Walks from the last index down to 1, choosing a partner index for each slot from
            // MtRandom with bound currentIndex + 1. With zero or one gravestone the loop never
            // runs, and the single gravestone is still recorded with the same old and new lane.
            for (int currentIndex = gravestoneEntities.Count - 1; currentIndex >= 1; currentIndex--)
            {
                int targetIndex = MtRandom.Next(currentIndex + 1);

                var target = gravestoneEntities[targetIndex];
                var current = gravestoneEntities[currentIndex];
                gravestoneEntities[currentIndex] = target;
                gravestoneEntities[targetIndex] = current;

                // When targetIndex equals currentIndex, both arguments are the same entity, which
                // is removed and replayed into its own placements and so ends where it started.
                SwapGraveStonePositions(current, target);
            }
        }

        private Dictionary<int, int> StoreOriginalLanes(IEnumerable<Entity> gravestoneEntities)
        {
            Dictionary<int, int> originalLanes = new Dictionary<int, int>();
            foreach (Entity gravestoneEntity in gravestoneEntities)
            {
                // Only the first lane id is kept, matching what RecordNewPosition reads back after
                // the shuffle.
                int lane = gravestoneEntity.GetComponent<LaneElement>().LaneIds[0];
                originalLanes.Add(gravestoneEntity.Id, lane);
            }
            return originalLanes;
        }

        private void RecordNewPositions(IEnumerable<Entity> gravestoneEntities, Dictionary<int, int> originalLanes, Effect effect)
        {
            foreach (Entity gravestone in gravestoneEntities)
            {
                int positionBeforeSwap = originalLanes[gravestone.Id];
                RecordNewPosition(gravestone, positionBeforeSwap, effect);
            }
        }

        private void SwapGraveStonePositions(Entity gravestone1, Entity gravestone2)
        {
            // Both placement lists are read before either entity leaves its lane, since removal
            // changes lane contents and the orders read afterwards would differ. The names are
            // crossed on purpose: gravestone2Placements holds gravestone1's old spots, now
            // assigned to gravestone2.
            IEnumerable<LanePlacementData> gravestone2Placements = FindLanePlacements(gravestone1, gravestone2);
            IEnumerable<LanePlacementData> gravestone1Placements = FindLanePlacements(gravestone2, gravestone1);

            // gravestone1 is re-added into gravestone2's old spots before gravestone2 is removed,
            // so the two removals and plays must stay in this order.
            LaneModifier.RemoveCardFromLane(gravestone1.Id);
            AddTargetToLane(gravestone1Placements);
            LaneModifier.RemoveCardFromLane(gravestone2.Id);
            AddTargetToLane(gravestone2Placements);
        }

        private IEnumerable<LanePlacementData> FindLanePlacements(Entity original, Entity swapper)
        {
            List<LanePlacementData> lanes = new List<LanePlacementData>();
            // The owner comes from the entity that is moving, so each gravestone keeps its own
            // owner while taking the other's slot.
            int ownerId = swapper.GetComponent<Owner>().OwnerId;
            foreach (int laneId in original.GetComponent<LaneElement>().LaneIds)
            {
                // The slot's order is looked up on each lane entity for the entity currently
                // holding it.
                int positionInLane = EntityModel.GetEntityById(laneId).GetComponent<Lane>().GetOrderInLane(original.Id);
                var lanePlacementData = new LanePlacementData(swapper.Id, laneId, ownerId, positionInLane);
                lanes.Add(lanePlacementData);
            }
            return lanes;
        }

        private void AddTargetToLane(IEnumerable<LanePlacementData> positions)
        {
            foreach (LanePlacementData targetLane in positions)
            {
                LaneModifier.PlayCardInLane(targetLane);
            }
        }

        private void RecordNewPosition(Entity gravestone, int positionBeforeSwap, Effect effect)
        {
            // Read after all swaps, so both the lane and the order reflect the final shuffle.
            int positionAfterSwap = gravestone.GetComponent<LaneElement>().LaneIds[0];
            int orderInLane = EntityModel.GetEntityById(positionAfterSwap).GetComponent<Lane>().GetOrderInLane(gravestone.Id);
            ShuffleGravestoneRecord record = History.AddRecord<ShuffleGravestoneRecord>();
            record.TargetId = gravestone.Id;
            record.SourceId = effect.SourceId;
            record.EffectEntityId = effect.EffectEntityId;
            record.OldLaneId = positionBeforeSwap;
            record.LaneId = positionAfterSwap;
            record.OrderInLane = orderInLane;
        }
    }
}
