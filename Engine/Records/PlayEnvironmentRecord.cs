/*
 * Holds card, hand, lane and overwritten ids, each -1 until set, and a cancel flag.
 */
namespace BravoNor.Engine.Records
{
    public class PlayEnvironmentRecord : Record
    {
        public int CardId = -1;
        public int HandId = -1;
        public int LaneId = -1;
        public int OverwrittenEnvironmentId = -1;
        public bool IsCancelledOut;
    }
}
