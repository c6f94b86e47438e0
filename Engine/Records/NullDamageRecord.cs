/*
 * Extends EffectIdsRecord with effect group and lane ids, both -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class NullDamageRecord : EffectIdsRecord
    {
        public int EffectGroupId = -1;
        public int LaneId = -1;
    }
}
