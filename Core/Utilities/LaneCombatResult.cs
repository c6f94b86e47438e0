/*
 * Pooled prediction of a lane fight, holding one ally entry and one entry per opponent. On return,
 * the ally entry is reset in place because the result owns it, while enemy entries were acquired
 * one by one and go back to the pool.
 */
using System.Collections.Generic;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
	public class LaneCombatResult : Poolable
	{
		public readonly LaneCombatantData          AllyCombatantData  = new LaneCombatantData();
		public readonly List<LaneCombatantData>    EnemyCombatantData = new List<LaneCombatantData>();

		public void HandleReturnToPool (InstanceManager instanceManager)
		{
			AllyCombatantData.HandleReturnToPool(instanceManager);
			foreach (LaneCombatantData enemyCombatant in EnemyCombatantData)
			{
				instanceManager.Return(enemyCombatant);
			}
			EnemyCombatantData.Clear();
		}

		/// <summary>
		/// True when any opponent had no front fighter in the lane, so the attack falls on that
		/// player entity itself.
		/// </summary>
		public bool IsAttackingPlayer()
		{
			foreach (LaneCombatantData enemyCombatantData in EnemyCombatantData)
			{
				if (enemyCombatantData.IsPlayer)
				{
					return true;
				}
			}
			return false;
		}
	}
}
