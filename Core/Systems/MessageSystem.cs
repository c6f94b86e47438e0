/*
 * Turns every MessageEffect into a history record. The effect builds its own record from the
 * instance pool, and data-bag records also get the effect's target id stored as the player entity
 * id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class MessageSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            // Receives every effect type, so the type test in ProcessEffect does the filtering.
            router.RegisterForAllEffects(ProcessEffect);
        }

        private void ProcessEffect(Effect effect)
        {
            if (effect is MessageEffect)
            {
                MessageEffect messageEffect = (MessageEffect) effect;
                Record record = messageEffect.ToRecord(Instances);
                this.SetDatabagRecordValues(record, effect.TargetId);
                this.History.AddRecord(record);
            }
        }

        private void SetDatabagRecordValues(Record record, int targetId)
        {
            if (record is DataBagRecord)
            {
                ((DataBagRecord)record).SetValue(RecordKey.PlayerEntityId, targetId);
            }
        }
    }
}
