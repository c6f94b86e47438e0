/*
 * Finds location entities: all lanes, lanes sorted by combat order, the lane next to a given
 * combat order index, lanes with no fighter for a player, and the one-time effect zone. Each
 * search acquires a pooled query from Instances, runs it through EntityFinder and returns the
 * query straight away. The list of found entities is what it hands back.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class PlayableLocationEntityFinder
    {
        private readonly System.Collections.IComparer LaneComparer = new LaneByCombatOrderComparer();

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder EntityFinder { private get; set; }


        public virtual List<Entity> FindLaneEntities()
        {
            HasComponentQuery query = HasComponentQuery.GetInstance<Lane>(Instances);
            List<Entity> foundEntities = EntityFinder.FindEntities(query);
            Instances.Return(query);
            return foundEntities;
        }

        public virtual List<Entity> FindLaneEntitiesInCombatOrder()
        {
            List<Entity> lanes = FindLaneEntities();
            // The freshly found list is sorted in place.
            ListSorter.Sort(lanes, LaneComparer);
            return lanes;
        }

        public virtual Entity FindLeftLane(int combatOrderIndex)
        {
            return FindAdjacentLane(combatOrderIndex, -1);
        }

        public virtual Entity FindRightLane(int combatOrderIndex)
        {
            return FindAdjacentLane(combatOrderIndex, +1);
        }

        private Entity FindAdjacentLane(int combatOrderIndex, int indexOffset)
        {
            // Each call queries all lanes again rather than caching them.
            List<Entity> laneEntities = FindLaneEntities();
            return FindAdjacentLane(combatOrderIndex, indexOffset, laneEntities);
        }

        private Entity FindAdjacentLane(int combatOrderIndex, int indexOffset, IEnumerable<Entity> laneEntities)
        {
            // For example, index 2 with offset -1 looks for the lane whose CombatOrderIndex is 1;
            // if no lane has that index, null is returned.
            int targetIndex = combatOrderIndex + indexOffset;
            foreach (Entity laneEntity in laneEntities)
            {
                if (laneEntity.GetComponent<Lane>().CombatOrderIndex == targetIndex)
                {
                    return laneEntity;
                }
            }
            return null;
        }

        public virtual List<Entity> FindLaneEntitiesWithoutFighterForPlayer(int playerId)
        {
            LaneWithoutFighterForPlayerQuery query = Instances.Acquire<LaneWithoutFighterForPlayerQuery>();
            query.PlayerId = playerId;

            List<Entity> foundEntities = EntityFinder.FindEntities(query);
            Instances.Return(query);
            return foundEntities;
        }

        public virtual Entity FindOneTimeEffectZoneEntity()
        {
            HasComponentQuery query = HasComponentQuery.GetInstance<OneTimeEffectZone>(Instances);
            List<Entity> foundEntities = EntityFinder.FindEntities(query);
            Instances.Return(query);

            // Returns the first match, or null if no zone entity exists.
            return foundEntities.Count > 0 ? foundEntities[0] : null;
        }
    }
}
