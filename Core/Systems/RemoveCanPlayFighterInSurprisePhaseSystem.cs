/*
 * Removes CanPlayFighterInSurprisePhase from the effect's player whenever that player plays a card
 * or a player phase ends. The permission therefore lasts at most until the first of those events.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class RemoveCanPlayFighterInSurprisePhaseSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<PlayCardEffect>(ProcessEffect);
			router.RegisterForEffect<PlayerPhaseEndEffect>(ProcessEffect);
		}

		private void ProcessEffect(Effect effect)
		{
			var player = Model.GetEntityById(effect.PlayerId);

			RemoveCanPlayFighterInSurprisePhase(player);
		}

		private void RemoveCanPlayFighterInSurprisePhase(Entity player)
		{
			player.RemoveComponent<CanPlayFighterInSurprisePhase>();
		}

	}
}
