/*
 * Handles a card played during the superblock phase. For a valid play it queues a
 * PlaySuperblockCardEffect targeting the card after the current group, then a
 * SuperblockPhaseEndEffect for the front effect's player. It then plays the card without the usual
 * state check, resolves the front effect and processes the queue. An invalid play dispatches the
 * failure that FailFinder reports.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using Service = BravoNor.Engine.Service;

namespace BravoNor.Core.Services
{
    public class LocalPlaySuperblockCardService : BaseService, PlaySuperblockCardService
    {
        [Inject]
        public PlayCardHelper PlayCardHelper { private get; set; }
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public FindFailure FailFinder { private get; set; }

        public override void Process(Play play)
        {
            if(PlayCardHelper.DetermineIfPlayIsValid(play))
            {
                AddChooseToPlayCardEffect(play.CardId);
                // The phase-end effect is added second, after the play-card effect, and both are
                // queued before the card is played and before the front effect is resolved.
                AddSuperblockPhaseEndEffect();
                PlayCardHelper.PlayCardWithoutCheckingState(play);
                ResolveCurrentBlockingEffect();
                EffectCollectionProcessor.ProcessEffects(Effects);
                DispatchSuccessDelegate();
            }
            else
            {
                var failure = FailFinder.FindFailure();
                DispatchFailureDelegate(failure);
            }
        }

        private void AddSuperblockPhaseEndEffect()
        {
            var frontEffect = Effects.Peek();
            var phaseEndEffect = Instances.Acquire<SuperblockPhaseEndEffect>();
            // The phase end belongs to the player of the effect currently at the front, which need
            // not be play.PlayerId.
            phaseEndEffect.PlayerId = frontEffect.PlayerId;
            Effects.AddAfterCurrentGroup(phaseEndEffect);
        }

        private void AddChooseToPlayCardEffect(int cardId)
        {
            var playCardEffect = Instances.Acquire<PlaySuperblockCardEffect>();
            playCardEffect.TargetId = cardId;
            Effects.AddAfterCurrentGroup(playCardEffect);
        }

        private void ResolveCurrentBlockingEffect()
        {
            var currentEffect = Effects.Peek();
            // Resolve is called on whatever is at the front after the card has been played.
            currentEffect.Resolve();
        }
    }
}
