namespace BravoNor.Engine.Records
{
    public class DestroyCardRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int EffectGroupId = -1;
    }
}
