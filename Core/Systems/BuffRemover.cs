/*
 * Base class for removing expired modifiers from a ModifiableInt. It finds them with a matcher,
 * removes them, recalculates the value and, in one of its two paths, hands the change to a
 * subclass to record. The list of expired modifiers comes from the instance pool and is returned
 * to it on both paths, even when the list is empty.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;
using System.Collections;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
	public abstract class BuffRemover
	{
		[Inject]
		public InstanceManager Instances { private get; set; }

		[Inject]
		public BuffRecalculator Recalculator { private get; set; }

		protected void RemoveBuffsAndRecordInHistory(ModifiableInt modifiable, Entity entity, IntModifierMatcher matcher)
		{
			var buffsToRemove = modifiable.FindExpiredModifiers(matcher, Instances);
			if(HasBuffsToRemove(buffsToRemove))
			{
				// The returned delta is the new value minus the old value. For example, a value of
				// 7 that loses a +3 buff recalculates to 4, so -3 is recorded.
				var buffsChanged = RemoveBuffs(buffsToRemove, modifiable);

				RecordBuffExpiration(entity, buffsChanged);
			}
			Instances.Return(buffsToRemove);
		}

		/// <summary>
		/// Same removal as above, but the change is never passed to RecordBuffExpiration.
		/// </summary>
		protected void RemoveBuffs(ModifiableInt modifiable, IntModifierMatcher matcher)
		{
			var buffsToRemove = modifiable.FindExpiredModifiers(matcher, Instances);

			if (HasBuffsToRemove(buffsToRemove))
			{
				RemoveBuffs(buffsToRemove, modifiable);
			}

			Instances.Return(buffsToRemove);
		}

		private static bool HasBuffsToRemove(ICollection buffs)
		{
			return buffs.Count > 0;
		}

		private int RemoveBuffs(IEnumerable<IntModifier> buffs, ModifiableInt modifiable)
		{
			// The current value is read before the modifiers are removed, so that the difference
			// reflects only this removal.
			var current = ModifiableIntCalculator.CalculateValue(modifiable);

			modifiable.RemoveModifiers(buffs, Instances);

			var newValue = Recalculator.RecalculateBuffs(modifiable);

			return newValue - current;
		}

		protected abstract void RecordBuffExpiration(Entity entity, int buffAmount);
	}
}
