/*
 * Turns a redirected damage effect into an ordinary DamageEffect. A pooled instance is deep-copied
 * from it, its source is replaced by the original source, and it is added to the current effect
 * group.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class RedirectedDamageEffectSystem : EffectSystem
	{
		[Inject] public EffectCollection EffectCollection { private get; set; }
		[Inject] public InstanceManager Instances { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<RedirectedDamageEffect>(ProcessEffect);
		}

		public void ProcessEffect(RedirectedDamageEffect effect)
		{
			var newEffect = Instances.Acquire<DamageEffect>(true);
			newEffect.DeepCopyFrom(effect, Instances);
			// Overwrites the source that DeepCopyFrom copied.
			newEffect.SourceId = effect.OriginalSource;

			EffectCollection.AddToCurrentGroup(newEffect);
		}

	}
}
