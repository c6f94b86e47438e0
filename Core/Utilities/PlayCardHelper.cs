/*
 * Checks plays with a fresh play-card validator and queues accepted plays as PlayCardEffects after
 * the current effect group. PlayCard then queues state-check effects after that group, which puts
 * them behind the card effect. PlayCardWithoutCheckingState leaves those checks out.
 * TryToMakeCardFaceDown adds FaceDown only to cards that have PlaysFaceDown.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
	public class PlayCardHelper
	{
		[Inject] public InstanceManager Instances { private get; set; }
		[Inject] public EffectCollection Effects { private get; set; }

		[Inject] public StateCheckEffectAdder StateCheckEffectAdder { private get; set; }
		[Inject] public ValidatorFactory ValidatorFactory { private get; set; }
		[Inject] public FailReasonModel FailReasonModel { private get; set; }

		/// <summary>
		/// FailReasonModel is reset first so that its failure reasons describe only this play; the
		/// validator is returned after use.
		/// </summary>
		public virtual bool DetermineIfPlayIsValid(Play play)
		{
			FailReasonModel.Reset();
			Validator validator = this.ValidatorFactory.CreatePlayCardValidator();
			bool isValid = validator.Validate(play, FailReasonModel.FailureReasons);
			Instances.Return(validator);
			return isValid;
		}

		public virtual void PlayCard(Play play)
		{
			AddPlayCardEffect(play);

			StateCheckEffectAdder.AddStateCheckEffectsAfterCurrentGroup();
		}

		public virtual void PlayCardWithoutCheckingState(Play play)
		{
			AddPlayCardEffect(play);
		}

		/// <summary>
		/// The Play's card id becomes the effect's TargetId, and the chosen targets and order are
		/// copied in, so the Play can be returned afterwards.
		/// </summary>
		private void AddPlayCardEffect(Play play)
		{
			PlayCardEffect playCardEffect = Instances.Acquire<PlayCardEffect>();
			playCardEffect.TargetId = play.CardId;
			playCardEffect.PlayerId = play.PlayerId;
			playCardEffect.SelectedTargetIds.AddRange(play.Targets);
			playCardEffect.OrderInTargetLocation = play.OrderInTargetLocation;

			Effects.AddAfterCurrentGroup(playCardEffect);
		}

		public virtual bool TryToMakeCardFaceDown(Entity card)
		{
			if (card.HasComponent<PlaysFaceDown>())
			{
				card.AddComponent<FaceDown>();
				return true;
			}
			return false;
		}
	}
}
