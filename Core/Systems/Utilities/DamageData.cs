/*
 * Records one damage event: source, target, lane and the amount of damage.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Systems.Utilities
{
    public struct DamageData
    {
        public int SourceId;

        public int TargetId;

        public int LaneId;

        public int Damage;
    }
}
