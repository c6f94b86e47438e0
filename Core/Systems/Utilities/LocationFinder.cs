/*
 * Gives the location ids of an entity. These are its lane ids when it has a LaneElement, otherwise
 * its one-time-effect zone ids, and otherwise an empty list.
 */
using Entity = BravoNor.Engine.Entity;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities
{
    public class LocationFinder
    {
        /// <summary>
        /// The same empty list instance is handed to every caller that gets no locations.
        /// </summary>
        private readonly List<int> EmptyLocationList = new List<int>();

        public virtual IList<int> FindLocationIds(Entity entity)
        {
            // The lane check runs first, so an entity with both components reports only its lanes.
            if (entity.GetComponent<LaneElement>() is var laneElement && laneElement != null)
            {
                // Returns the component's own list, not a copy.
                return laneElement.LaneIds;
            }

            if (entity.GetComponent<OneTimeEffectZoneElement>() is var oneTimeEffectZoneElement &&
                oneTimeEffectZoneElement != null)
            {
                return oneTimeEffectZoneElement.OneTimeEffectZoneIds;
            }

            return EmptyLocationList;
        }
    }
}
