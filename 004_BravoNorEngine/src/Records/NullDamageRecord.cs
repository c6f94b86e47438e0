namespace BravoNor.Engine.Records
{
    public class NullDamageRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int EffectGroupId = -1;
        public int LaneId = -1;
    }
}
