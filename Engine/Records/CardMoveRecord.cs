/*
 * Extends EffectIdsRecord with new and old lane ids and order in lane.
 */
namespace BravoNor.Engine.Records
{
    public class CardMoveRecord : EffectIdsRecord
    {
        public int LaneId = -1;
        public int OldLaneId = -1;
        public int OrderInLane;
    }
}
