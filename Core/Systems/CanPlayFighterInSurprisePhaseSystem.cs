/*
 * Gives the targeted entity the CanPlayFighterInSurprisePhase component, adding it only when it is
 * missing so the component is never added twice. A target id with no entity is ignored.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class CanPlayFighterInSurprisePhaseSystem : EffectSystem
	{
		[Inject]
		public EntityModel Model { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<CanPlayFighterInSurprisePhaseEffect>(ProcessEffect);
		}

		private void ProcessEffect(CanPlayFighterInSurprisePhaseEffect effect)
		{
			var targetEntity = Model.GetEntityById(effect.TargetId);
			if (targetEntity != null)
			{
				if (!targetEntity.HasComponent<CanPlayFighterInSurprisePhase>())
				{
					targetEntity.AddComponent<CanPlayFighterInSurprisePhase>();
				}
			}
		}
	}
}
