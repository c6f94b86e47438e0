/*
 * Applies a BuffEffect by adding IntModifier entries to the target's max health and attack value,
 * each clamped so that a negative buff cannot push the calculated stat below zero. ProcessEffect
 * reads both stats before and after adding the modifiers. It uses the after-values to update
 * killer bookkeeping and writes a BuffRecord with the measured changes rather than the requested
 * ones. Each modifier carries the effect's GroupId and BuffDuration.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	public class BuffSystem : EffectSystem
	{
		[Inject]
		public EntityModel Entities { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public HealthCalculator HealthCalc { private get; set; }

		[Inject]
		public AttackCalculator AttackCalc { private get; set; }

		[Inject]
		public KillerRecorder KillerRecorder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<BuffEffect>(ProcessEffect);
		}

		public void ProcessEffect(BuffEffect effect)
		{
			Entity target = Entities.GetEntityById(effect.TargetId);

			Health health = target.GetComponent<Health>();
			// An Attack component is created on the target only when the attack delta is positive;
			// otherwise it can be null, and BuffAttack then skips it.
			Attack attack = GetOrAddAttackComponent(target, effect);

			// Both stats are read before any modifier is added, because the before/after pair
			// drives both the killer check and the recorded deltas.
			int originalHealth = HealthCalc.CalculateHealth(health);
			int originalAttack = AttackCalc.CalculateAttack(attack);

			BuffHealth(effect, originalHealth, health);
			BuffAttack(effect, originalAttack, attack);

			int updatedHealth = HealthCalc.CalculateHealth(health);
			int updatedAttack = AttackCalc.CalculateAttack(attack);
			UpdateKillerList(effect, target, originalHealth, updatedHealth);

			// The deltas come from the recalculated stats, so they reflect the clamping done in
			// BuffHealth and BuffAttack, not the raw effect values.
			int healthDelta = updatedHealth - originalHealth;
			int attackDelta = updatedAttack - originalAttack;

			RecordBuff(effect, healthDelta, attackDelta);
		}

		private void UpdateKillerList(Effect effect, Entity target, int originalHealth, int currentHealth)
		{
			// A target still above zero after the buff is not dying, so any lethal marking on it
			// is stripped. At zero or below, the effect is marked as a potential killer only when
			// DamageUtility.DiedFromAttack accepts the before/after pair.
			if (currentHealth > 0)
			{
				LethalDamageList.StripLethality(target);
				return;
			}

			if (DamageUtility.DiedFromAttack(originalHealth, currentHealth))
			{
				KillerRecorder.MarkPotentialKiller(effect);
			}
		}

		private void BuffHealth(BuffEffect buffEffect,
			int originalValue,
			Health healthComponent)
		{
			if (healthComponent == null)
			{
				return;
			}

			// A floor of 0 keeps the result non-negative. For example, at 3 health a HealthDelta
			// of -5 gives 3 + -5 = -2, so the applied AdditiveAmount is -5 - (-2) = -3, while
			// OriginalAmount keeps the requested -5.
			int floorDelta = FloorDeltaCalculator.FloorDelta(buffEffect.HealthDelta,
				originalValue,
				0);

			IntModifier healthModifier = Instances.Acquire<IntModifier>(false);
			healthModifier.OriginalAmount = buffEffect.HealthDelta;
			healthModifier.AdditiveAmount = floorDelta;
			healthModifier.Duration = buffEffect.BuffDuration;
			healthModifier.GroupId = buffEffect.GroupId;
			healthComponent.MaxHealth.AddModifier(healthModifier);
		}

		private void BuffAttack(BuffEffect buffEffect,
			int originalValue,
			Attack attackComponent)
		{
			if (attackComponent == null)
			{
				return;
			}
            
			int floorDelta = FloorDeltaCalculator.FloorDelta(buffEffect.AttackDelta,
				originalValue,
				0);

			IntModifier attackModifier = Instances.Acquire<IntModifier>(false);
			attackModifier.OriginalAmount = buffEffect.AttackDelta;
			attackModifier.AdditiveAmount = floorDelta;
			attackModifier.Duration = buffEffect.BuffDuration;
			attackModifier.GroupId = buffEffect.GroupId;
			attackComponent.AttackValue.AddModifier(attackModifier);
		}

		private Attack GetOrAddAttackComponent(Entity targetEntity,
			BuffEffect buffEffect)
		{
			// A zero or negative attack delta never adds an Attack component, so a target without
			// attack is not given one just to have it lowered.
			bool willBuffAttack =
				buffEffect.AttackDelta > 0;

			return willBuffAttack
				? targetEntity.GetOrAddComponent<Attack>()
				: targetEntity.GetComponent<Attack>();
		}

		private void RecordBuff(BuffEffect effect, int healthDelta, int attackDelta)
		{
			BuffRecord buffRecord = History.AddRecord<BuffRecord>();
			buffRecord.TargetId = effect.TargetId;
			buffRecord.SourceId = effect.SourceId;
			buffRecord.EffectEntityId = effect.EffectEntityId;
			buffRecord.HealthDelta = healthDelta;
			buffRecord.AttackDelta = attackDelta;
			buffRecord.BuffDuration = effect.BuffDuration;
		}
	}
}
