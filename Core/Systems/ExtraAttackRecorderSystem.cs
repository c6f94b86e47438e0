/*
 * Writes an ExtraAttackRecord to history for each ExtraAttackInLaneEffect it receives, keeping the
 * target and the effect entity that caused it.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Effects;
    using BravoNor.Engine.Records;

    public class ExtraAttackRecorderSystem : EffectSystem
    {
        [Inject]
        public History History
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ExtraAttackInLaneEffect>(this.ProcessEffect);
        }

        /// <summary>
        /// Only the target id and effect entity id are copied into the record.
        /// </summary>
        public void ProcessEffect(ExtraAttackInLaneEffect effect)
        {
            ExtraAttackRecord record = this.History.AddRecord<ExtraAttackRecord>();
            record.TargetId = effect.TargetId;
            record.EffectEntityId = effect.EffectEntityId;
        }
    }
}
