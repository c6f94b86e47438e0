/*
 * Answers each StateCheckEffect by having StateCheckEffectAdder queue state-check effects after
 * the current group; the incoming effect itself is not read.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class StateCheckSystem : EffectSystem
	{
		[Inject] public StateCheckEffectAdder EffectAdder { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<StateCheckEffect>(ProcessEffect);
		}

		private void ProcessEffect(Effect stateCheckEffect)
		{
			EffectAdder.AddStateCheckEffectsAfterCurrentGroup();
		}
	}
}
