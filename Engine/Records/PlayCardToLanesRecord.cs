/*
 * Holds card and hand ids, lane order, a face-down flag and a per-instance lane id list.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class PlayCardToLanesRecord : Record
    {
        public int CardId = -1;
        public int HandId = -1;
        public int OrderInLane;
        public bool IsFaceDown;
        public List<int> LaneIds = new List<int>();
    }
}
