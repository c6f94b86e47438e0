/*
 * One combatant's prediction entry; Id -1 means unset, and returning the entry to the pool
 * restores all three defaults.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
	public class LaneCombatantData : Poolable
	{
		public int  Id          = -1;
		public bool WillSurvive;
		public bool IsPlayer;

		public void HandleReturnToPool (InstanceManager instanceManager)
		{
			Id = -1;
			WillSurvive = false;
			IsPlayer = false;
		}
	}
}
