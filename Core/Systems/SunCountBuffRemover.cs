/*
 * Removes expired modifiers from a player's sun counter amount, taking the path that records
 * nothing in history.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems
{
	public class SunCountBuffRemover : BuffRemover
	{
		public void RemoveBuffs(Entity entity, IntModifierMatcher matcher)
		{
			var sunCounter = entity.GetComponent<SunCounter>();
			if (sunCounter != null)
			{
				RemoveBuffs(sunCounter.Amount, matcher);
			}
		}

		protected override void RecordBuffExpiration(Entity entity, int buffAmount)
		{
			// no recording necessary at this time...
		}
	}
}
