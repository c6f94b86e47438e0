/*
 * Extends EffectIdsRecord with old and new lane ids and order in lane.
 */
namespace BravoNor.Engine.Records
{
    public class ShuffleGravestoneRecord : EffectIdsRecord
    {
        public int OldLaneId = -1;
        public int LaneId = -1;
        public int OrderInLane;
    }
}
