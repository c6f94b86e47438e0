/*
 * Handles a card play locally. For a valid play the card is played and the effect then at the
 * front of the queue is resolved. A phase-resume message and a fresh effect of the resolved
 * effect's type, for the same player, are then queued after the current group. The queue is
 * processed and success dispatched; an invalid play dispatches whatever failure Bloodhound finds.
 */
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using System;
using Service = BravoNor.Engine.Service;

namespace BravoNor.Core.Services
{
    public class LocalPlayCardService : BaseService, PlayCardService
    {
        [Inject]
        public PlayCardHelper PlayCardHelper { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }
        [Inject]
        public FindFailure Bloodhound { private get; set; }

        public override void Process(Play play)
        {
            if(PlayCardHelper.DetermineIfPlayIsValid(play))
            {
                PlayCardHelper.PlayCard(play);
                ResolveAndInsertBlockingEffect(play.PlayerId);
                EffectCollectionProcessor.ProcessEffects(Effects);
                DispatchSuccessDelegate();
            }
            else
            {
                var failure = Bloodhound.FindFailure();
                DispatchFailureDelegate(failure);
            }
        }

        private void ResolveAndInsertBlockingEffect(int playerId)
        {
            // Peek runs after PlayCard, so it sees the front effect as PlayCard left it.
            Effect currentEffect = Effects.Peek();
            currentEffect.Resolve();
            AddNextBlockingEffect(playerId, currentEffect.GetType());
        }
        
        private void AddNextBlockingEffect(int playerId, Type blockingEffectType)
        {
            var phaseResumeMessage = Instances.Acquire<GenericMessageEffect>();
            phaseResumeMessage.RecordType = typeof(PhaseResumeRecord);
            // Acquired by the runtime type, so the new effect has the resolved effect's exact
            // type; only its PlayerId is set here.
            var blockingEffect = (Effect)Instances.Acquire(blockingEffectType);
            blockingEffect.PlayerId = playerId;
            Effects.AddAfterCurrentGroup(phaseResumeMessage, blockingEffect);
        }
    }
}
