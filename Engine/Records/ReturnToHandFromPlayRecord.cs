/*
 * Stores an effect's source, target and effect entity ids in the data bag under the matching
 * RecordKey entries, not in fields.
 */
namespace BravoNor.Engine.Records
{
    public class ReturnToHandFromPlayRecord : DataBagRecord
    {
        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SetValue(RecordKey.SourceId, effect.SourceId);
            SetValue(RecordKey.TargetId, effect.TargetId);
            SetValue(RecordKey.EffectEntityId, effect.EffectEntityId);
        }
    }
}
