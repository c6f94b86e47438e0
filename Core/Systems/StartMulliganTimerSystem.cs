/*
 * At the start of the mulligan phase, starts turn timers for the players that have Mulligan, but
 * only if at least one of them has TimedTurns. In that case a single StartMulliganTimerRecord is
 * added. Every such player, timed or not, then receives a TurnTimer.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class StartMulliganTimerSystem : EffectSystem
	{
		[Inject] public History History { private get; set; }
		[Inject]public PlayerEntityFinder PlayerFinder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<MulliganPhaseStartEffect>(HandleMulliganStart);
		}

		private void HandleMulliganStart(MulliganPhaseStartEffect effect)
		{
			var mulliganPlayers = PlayerFinder.FindPlayerEntitiesWithComponent(typeof(Mulligan));
			if (ShouldStartTimer(mulliganPlayers))
			{
				StartTimer(mulliganPlayers);
			}
		}

		/// <summary>
		/// Returns false for an empty player list, so no record or timer is added.
		/// </summary>
		private bool ShouldStartTimer(IEnumerable<Entity> mulliganPlayers)
		{
			foreach (var player in mulliganPlayers)
			{
				if (player.HasComponent<TimedTurns>())
				{
					return true;
				}
			}

			return false;
		}
		private void StartTimer(IEnumerable<Entity> mulliganPlayers)
		{
			History.AddRecord <StartMulliganTimerRecord>();

			foreach (var entity in mulliganPlayers)
			{
				entity.AddComponent<TurnTimer>();
			}
		}
	}
}
