namespace BravoNor.Engine.Records
{
    public class HealRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int HealAmount;

        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
        }
    }
}
