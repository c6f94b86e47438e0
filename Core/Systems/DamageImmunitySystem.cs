/*
 * Cancels damage effects that would do nothing, or that hit an immune target, and records each
 * cancelled hit. Targets without a Health component are skipped. Damage of zero or less, or damage
 * to a FaceDown target, goes to DamageCanceller untagged. Damage to a target that DamageImmunity
 * reports as immune is tagged DamageImmunity first. DamageCanceller cancels the effect and records
 * it in History as zero damage, along with the target's calculated health.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class DamageCanceller
    {
        private readonly History History;
        private readonly HealthCalculator HealthCalculator;

        [Construct]
        public DamageCanceller(
            History history,
            HealthCalculator healthCalculator)
        {
            History = history;
            HealthCalculator = healthCalculator;
        }

        /// <summary>
        /// Virtual, so a subclass can replace how cancellation works. The target must have a Health
        /// component; DamageImmunitySystem calls this only after checking that.
        /// </summary>
        public virtual void CancelDamage(DamageEffect effect, Entity target)
        {
            var newDamage = 0;
            var health = target.GetComponent<Health>();
            var targetHealth = HealthCalculator.CalculateHealth(health);
            effect.Cancel();
            DamageRecorder.RecordDamage(History, effect, newDamage, targetHealth);
        }
    }
    public class DamageImmunitySystem : EffectSystem
    {
        [Inject] public EntityModel Entities { private get; set; }
        [Inject] public DamageCanceller DamageCanceller { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(ProcessEffect);
        }

        public void ProcessEffect(DamageEffect effect)
        {
            // The entity found here is used without a null check, so the effect's target id must
            // resolve to an entity.
            var targetEntity = Entities.GetEntityById(effect.TargetId);
            var targetHealthComp = targetEntity.GetComponent<Health>();
            if (targetHealthComp == null)
            {
                // If the target can't take damage, we don't care.
                return;
            }

            // The no-damage and face-down case is handled before the immunity check, so only
            // positive damage on a face-up target can get the DamageImmunity tag.
            if (!IsTakingDamage(effect, targetEntity))
            {
                DamageCanceller.CancelDamage(effect, targetEntity);
                return;
            }

            if (IsImmuneToDamage(targetEntity))
            {
                effect.Tags.Add(EffectTagType.DamageImmunity);
                DamageCanceller.CancelDamage(effect, targetEntity);
            }
        }

        private bool IsTakingDamage(DamageEffect effect, Entity target)
        {
            var damageAmount = effect.DamageAmount;
            // Negative amounts also count as no damage; for example -2 fails the > 0 test and is
            // cancelled.
            var hasDamage = damageAmount > 0;
            var isFaceUp = !target.HasComponent<FaceDown>();
            return hasDamage && isFaceUp;
        }

        private bool IsImmuneToDamage(Entity target)
        {
            return DamageImmunity.IsImmuneToDamage(target);
        }
    }
}
