namespace BravoNor.Engine.Records
{
    public class SlowRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;

        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
        }
    }
}
