/*
 * Moves queued superblock effects into the main effect collection, after the current group and in
 * list order. It stops at the first SuperblockPhaseBlockingEffect. Once that effect is queued,
 * state-check effects are added and the superblock list is cleared up to its index.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class SuperBlockEffectQueuingSystem : EffectSystem
	{
		[Inject] public EffectCollection Effects { private get; set; }
		[Inject] public SuperBlockEffectCollection SuperBlockEffects { private get; set; }
		[Inject] public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<CheckSuperBlockEffect>(ProcessEffect);
		}

		public void ProcessEffect(Effect effect)
		{
			var superblockEffectList = SuperBlockEffects.GetEffects();

			// If no blocking effect is found, every effect is queued and the superblock list is
			// left as is.
			for (int i = 0; i < superblockEffectList.Count; i++)
			{
				var superblockEffect = superblockEffectList[i];

				Effects.AddAfterCurrentGroup(superblockEffect);

				if (superblockEffect is SuperblockPhaseBlockingEffect)
				{
					StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();

					SuperBlockEffects.ClearUpTo(i);

					return;
				}
			}
		}
	}
}
