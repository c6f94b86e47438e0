/*
 * Cancels a choose-target blocking effect when TargetEntityFinder finds no valid targets for it.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class ChooseTargetPhaseValidationSystem : EffectSystem
	{
		[Inject]
		public TargetEntityFinder TargetFinder { private get; set; }
		
		[Inject]
		public InstanceManager Instances { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<ChooseTargetBlockingEffect>(ProcessEffect);
		}

		private void ProcessEffect(ChooseTargetBlockingEffect effect)
		{
			var targetIds = TargetFinder.FindValidTargetsFromEffect(effect);
			if (targetIds.Count == 0)
			{
				effect.Cancel();
			}
			// The target list comes from the pool and is returned on both outcomes, so it must not
			// be used after this line.
			Instances.Return(targetIds);
		}
	}
}
