/*
 * Orders entities by board position. Entities without a LaneElement come before those in a lane.
 * Lane entities are ranked by their first lane's CombatOrderIndex. Within the same lane, they are
 * ranked by order in the lane when both have the same owner, or by owner faction when they don't.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems
{
    public class LocationSorter : Comparer<Entity>
    {
        [Inject] public EntityModel Model { private get; set; }
        
        public override int Compare(Entity entity1, Entity entity2)
        {
            var laneElement1 = entity1.GetComponent<LaneElement>();
            var laneElement2 = entity2.GetComponent<LaneElement>();

            if (laneElement1 == null)
            {
                return laneElement2 != null ? -1 : 0;
            }

            if (laneElement2 == null)
            {
                return 1;
            }

            return CompareByLane(entity1, entity2, laneElement1, laneElement2);
        }
        
        private int CompareByLane(Entity entity1, Entity entity2, LaneElement laneElement1, LaneElement laneElement2)
        {
            // Only the first entry of LaneIds is used, so each compared entity needs at least one
            // lane id and is placed by that lane alone.
            var laneEntity1 = Model.GetEntityById(laneElement1.LaneIds[0]);
            var laneEntity2 = Model.GetEntityById(laneElement2.LaneIds[0]);
            var lane1 = laneEntity1.GetComponent<Lane>();
            var lane2 = laneEntity2.GetComponent<Lane>();

            // Order of lanes in combat order takes precedence
            var laneCompareResult = lane1.CombatOrderIndex.CompareTo(lane2.CombatOrderIndex);

            if (laneCompareResult != 0)
            {
                return laneCompareResult;
            }

            // An equal CombatOrderIndex is taken to mean the same lane, so the first entity's lane
            // entity is used for both.
            return CompareEntitiesInSameLane(laneEntity1, entity1, entity2);
        }

        private int CompareEntitiesInSameLane(Entity laneEntity, Entity entity1, Entity entity2)
        {
            var lane = laneEntity.GetComponent<Lane>();
            // Both entities need an Owner component here; the result is read without a null check.
            var owner1 = entity1.GetComponent<Owner>().OwnerId;
            var owner2 = entity2.GetComponent<Owner>().OwnerId;
            var sameOwner = owner1 == owner2;

            if (sameOwner)
            {
                return CompareByOrderInLane(entity1.Id, entity2.Id, lane);
            }

            return ComparePlayersByFaction(owner1, owner2);
        }

        private int ComparePlayersByFaction(int player1Id, int player2Id)
        {
            var player1 = Model.GetEntityById(player1Id);
            var player2 = Model.GetEntityById(player2Id);

            var player1IsZombie = player1.HasComponent<BravoNor.Engine.Components.Zombies>();
            var player2IsZombie = player2.HasComponent<BravoNor.Engine.Components.Zombies>();

            // A zombie owner against a non-zombie owner gives -1. Every other pairing, including
            // two zombie or two non-zombie owners, gives 1.
            if (player1IsZombie && !player2IsZombie)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Positions come from the lane's own ordering; e.g. order indexes 0 and 2 put entity1
        /// first.
        /// </summary>
        private static int CompareByOrderInLane(int entityId1, int entityId2, Lane lane)
        {
            var orderIndex1 = lane.GetOrderInLane(entityId1);
            var orderIndex2 = lane.GetOrderInLane(entityId2);

            return orderIndex1.CompareTo(orderIndex2);
        }
    }
}
