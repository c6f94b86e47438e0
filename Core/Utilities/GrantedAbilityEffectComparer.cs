/*
 * Matches only GrantAbilityEffect instances whose granted ability type equals Abilitytype; any
 * other effect, or null, fails.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Utilities
{
	public class GrantedAbilityEffectComparer : EffectComparer
	{
		public GrantableAbilityType Abilitytype;

		public bool Matches(Effect effect)
		{
			var abilityEffect = effect as GrantAbilityEffect;
			return abilityEffect != null && abilityEffect.GrantableAbilityType == Abilitytype;
		}
	}
}
