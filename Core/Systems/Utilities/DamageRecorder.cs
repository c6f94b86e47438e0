/*
 * Adds a DamageRecord to the history, filled with the damage effect's fields plus the damage dealt
 * and the target's health. The caller supplies both of those values; this class only copies them.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems.Utilities
{
    public class DamageRecorder
    {
        public static void RecordDamage(
            History history, DamageEffect effect, int damageAmount, int targetHealth)
        {
            DamageRecord record = history.AddRecord<DamageRecord>();
            RecordDamage(effect, damageAmount, targetHealth, record);
        }

        private static void RecordDamage(
            DamageEffect effect, int damageAmount, int targetHealth, DamageRecord record)
        {
            record.TargetId = effect.TargetId;
            record.SourceId = effect.SourceId;
            record.EffectEntityId = effect.EffectEntityId;
            // Stores the health value the caller passes in; nothing is computed here.
            record.AbsoluteHealth = targetHealth;
            record.DamageAmount = damageAmount;
            record.EffectGroupId = effect.EffectGroupId;
            record.LaneId = effect.LaneId;
            record.ShowParticleEffect = effect.ShowParticleEffect;
            record.WillKillHero = effect.WillKillHero;
            // Adds the effect's tags to whatever the record's tag list already holds.
            record.Tags.AddRange(effect.Tags);
        }
    }
}
