/*
 * Handles move-to-discard-pile effects. ProcessEffect looks up the target entity and acts only if
 * it carries InLimbo. In that case it strips InLimbo, resets the card without writing a history
 * record, and adds the card to the discard pile whose id the effect carries.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
	public class MoveToDiscardPileSystem : EffectSystem
	{
		[Inject] public EntityModel Model { private get; set; }
		[Inject] public DiscardPileModifier DiscardPileModifier { private get; set; }
		[Inject] public CardResetter CardResetter { private get; set; }


		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<MoveToDiscardPileEffect>(ProcessEffect);
		}

		private void ProcessEffect(MoveToDiscardPileEffect effect)
		{
			var target = Model.GetEntityById(effect.TargetId);

			// A target without InLimbo is left untouched. After one discard has removed InLimbo, a
			// second effect for the same card does nothing.
			if (ShouldDiscard(target))
			{
				DiscardCard(effect, target);
			}
		}

		private void DiscardCard(MoveToDiscardPileEffect effect, Entity target)
		{
			target.RemoveComponent<InLimbo>();
			CardResetter.ResetWithoutRecord(target);

			DiscardPileModifier.AddCard(target.Id, effect.DiscardPileId);
		}

		private static bool ShouldDiscard(Entity target)
		{
			return target.HasComponent<InLimbo>();
		}
	}
}
