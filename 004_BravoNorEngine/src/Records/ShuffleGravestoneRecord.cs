namespace BravoNor.Engine.Records
{
    public class ShuffleGravestoneRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int OldLaneId = -1;
        public int LaneId = -1;
        public int OrderInLane;
    }
}
