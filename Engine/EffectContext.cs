/*
 * Effect.ToEntityQueryContext fills an EffectContext from an effect, and the CopyFrom pair copies
 * one in, field by field, from another context or from an EntityQueryContext's own.
 */
namespace BravoNor.Engine
{
    /// <summary>
    /// The effect that started a chain, as seen by later effects and by trigger conditions.
    /// </summary>
    public class EffectContext
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int SecondaryTargetId = -1;
        public int PlayerId = -1;
        public EffectData Data = new EffectData();

        public void CopyFrom(EffectContext other)
        {
            // Copying onto itself returns early and changes nothing.
            if (ReferenceEquals(other, this))
            {
                return;
            }
            SourceId = other.SourceId;
            TargetId = other.TargetId;
            EffectEntityId = other.EffectEntityId;
            SecondaryTargetId = other.SecondaryTargetId;
            PlayerId = other.PlayerId;
            Data.CopyFrom(other.Data);
        }

        public void CopyFrom(EntityQueryContext context)
        {
            // Reads the EntityQueryContext's EffectContext, so the same self-copy check applies.
            CopyFrom(context.EffectContext);
        }
    }
}
