/*
 * Orders lane entities by ascending CombatOrderIndex; both entities must be non-null and carry a
 * Lane component.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public class LaneByCombatOrderComparer : Comparer<Entity>
    {
        public override int Compare(Entity x, Entity y)
        {
            Lane xLane = x.GetComponent<Lane>();
            Lane yLane = y.GetComponent<Lane>();

            return xLane.CombatOrderIndex.CompareTo(yLane.CombatOrderIndex);
        }
    }
}
