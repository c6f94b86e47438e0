namespace BravoNor.Engine.Records
{
    /// <summary>
    /// A record of what an effect did, with the ids of the effect's source, target and effect entity.
    /// </summary>
    public abstract class EffectIdsRecord : Record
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
