/*
 * Heals by lowering the target's Health.CurrentDamage, never below zero. Lethality is stripped
 * once the calculated health is positive. The effect's HealAmount is then overwritten with the
 * damage actually removed, and that amount is recorded. Targets without Health are ignored.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class HealSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		[Inject]
		public History History { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<HealEffect>(ProcessEffect);
		}

		public void ProcessEffect(HealEffect effect)
		{
			Entity targetEntity = Model.GetEntityById(effect.TargetId);
			var health = targetEntity.GetComponent<Health>();
			if (health != null)
			{
				int previousDamage = health.CurrentDamage;
				// Example: with CurrentDamage 3 and HealAmount 5, damage becomes 0, amountHealed
				// is 3, and effect.HealAmount is rewritten to 3.
				health.CurrentDamage = Math.Max(health.CurrentDamage - effect.HealAmount, 0);
				// The test uses the calculated health, not the damage, so a heal that leaves
				// health at 0 or below keeps the target's lethality.
				if (health.CalculateHealth() > 0)
				{
					LethalDamageList.StripLethality(targetEntity);
				}
				int amountHealed = previousDamage - health.CurrentDamage;
				effect.HealAmount = amountHealed;
				RecordTargetHealed(effect, amountHealed);
			}
		}

		private void RecordTargetHealed(HealEffect effect, int amountHealed)
		{
			HealRecord record = History.AddRecord<HealRecord>();
			record.SetDefaultIdsFromEffect(effect);
			record.HealAmount = amountHealed;
		}
	}
}
