/*
 * Applies a DamageEffect to its target's Health, records the damage in History, and flags the
 * effect when the hit is fatal. A target without a Health component is skipped, and nothing is
 * recorded for it.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Systems
{
	public class DamageSystem : EffectSystem
	{
		[Inject]
		public EntityModel Entities { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public HealthCalculator HealthCalculator { private get; set; }

		[Inject]
		public KillerRecorder KillerRecorder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DamageEffect>(ProcessEffect);
		}

		public void ProcessEffect(DamageEffect effect)
		{
			Entity target = Entities.GetEntityById(effect.TargetId);
			Health healthComponent = target.GetComponent<Health>();

			if (healthComponent == null)
			{
				return;
			}

			// Negative damage is clamped to zero so that damage never heals; for example, -3
			// becomes 0.
			int clampedDamage = Clamp(effect.DamageAmount);
			DamageTarget(effect, healthComponent, clampedDamage);
		}

		private void DamageTarget(DamageEffect effect,
			Health healthComponent,
			int damageAmount)
		{
			// Health is calculated on both sides of TakeDamage, and that pair decides whether this
			// hit counts as the kill.
			int oldHealth = HealthCalculator.CalculateHealth(healthComponent);
			healthComponent.TakeDamage(damageAmount);
			int newHealth = HealthCalculator.CalculateHealth(healthComponent);

			RecordDeath(effect, oldHealth, newHealth);

			// Update damage effect with clamped value
			effect.DamageAmount = damageAmount;

			// By this point the effect carries the clamped amount, so the record and anyone later
			// reading the effect agree; an incoming -3 is stored as 0.
			DamageRecorder.RecordDamage(History, effect, damageAmount, newHealth);
		}

		private void RecordDeath(DamageEffect effect, int originalHealth, int targetHealth)
		{
			if (DamageUtility.DiedFromAttack(originalHealth, targetHealth))
			{
				KillerRecorder.MarkPotentialKiller(effect);
				// The tag is set on the effect itself, so it stays visible to anything holding
				// this effect after processing.
				effect.Tags.Add(EffectTagType.SubCausedDeath);
			}
		}

		private int Clamp(int value)
		{
			return Math.Max(value, 0);
		}
	}
}
