/*
 * Reduces incoming damage by an entity's armor value. Only entities that have both Armor and
 * Health are affected. The reduced amount is written back into the effect. If armor brings the
 * damage to zero or below, the effect is tagged as fully absorbed, and the damage is then
 * cancelled through DamageCanceller.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class ArmorSystem : EffectSystem
	{
		[Inject] public EntityModel Entities { private get; set; }
		
		[Inject] public DamageCanceller DamageCanceller { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DamageEffect>(ProcessEffect);
		}

		private void ProcessEffect(DamageEffect effect)
		{
			var target = Entities.GetEntityById(effect.TargetId);
			if (IsAmoredTarget(target))
			{
				ProcessArmoredDamage(effect, target);
			}
		}

		private bool IsAmoredTarget(Entity target)
		{
			bool hasArmor = target.HasComponent<Armor>();
			bool hasHealth = target.HasComponent<Health>();
			return hasArmor && hasHealth;
		}

		private void ProcessArmoredDamage(DamageEffect effect, Entity target)
		{
			var armor = target.GetComponent<Armor>();

			int attemptedDamage = effect.DamageAmount;

			int armorValue = armor.CalculateArmor();

			// Damage is not clamped here, so it can go negative. For example, 3 damage against 5
			// armor gives -2, and 5 damage against 3 armor gives 2.
			effect.DamageAmount = attemptedDamage - armorValue;
			
			// Tagging runs before cancelling, so the effect already carries FullyAbsorbed when it
			// reaches DamageCanceller. With 0 damage and 0 armor, the amount is not lowered, so
			// nothing is tagged, but the damage is still cancelled.
			TagEffectIfDamageIsReduced(effect, attemptedDamage);
			
			CancelEffectIfDealtNoDamage(effect, target);
		}

		private void CancelEffectIfDealtNoDamage(DamageEffect effect, Entity target)
		{
			if (effect.DamageAmount <= 0)
			{
				DamageCanceller.CancelDamage(effect, target);
			}
		}

		/// <summary>
		/// Tagged only when armor lowered the damage to nothing; damage that still gets through is
		/// not fully absorbed.
		/// </summary>
		private static void TagEffectIfDamageIsReduced(DamageEffect effect, int attemptedDamage)
		{
			if (effect.DamageAmount < attemptedDamage && effect.DamageAmount <= 0)
			{
				effect.Tags.Add(EffectTagType.FullyAbsorbed);
			}
		}
	}
}
