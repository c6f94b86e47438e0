/*
 * Handles an end-turn play locally. The front effect must be a blocking effect in the play-card
 * phase, the play's type must equal that effect's end-turn play type, and the play must come from
 * the effect's player. If any of these fails, a failure is dispatched and nothing changes.
 * Otherwise the blocking effect is resolved, the effect queue is processed and success is
 * dispatched.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Core.Utilities;
using Service = BravoNor.Engine.Service;

namespace BravoNor.Core.Services
{
    public class LocalEndTurnService : BaseService, EndTurnService
    {
        [Inject]
        public EffectCollection Effects { private get; set; }
        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        public override void Process(Play play)
        {
            var blockingEffect = Effects.Peek() as BlockingEffect;
            if(blockingEffect == null)
            {
                DispatchFailureDelegate(ServiceFailure.InvalidPhase);
                return;
            }
            if(!GameStateUtils.IsEffectPlayCardPhase(blockingEffect))
            {
                DispatchFailureDelegate(ServiceFailure.InvalidGameState);
                return;
            }
            // The checks run in order, so, for example, a wrong play type from the wrong player
            // reports InvalidGameState, not NotPlayersTurn.
            var endTurnPlayType = PlayTypeUtils.GetEndTurnPlayType(blockingEffect);
            if(play.Type != endTurnPlayType)
            {
                DispatchFailureDelegate(ServiceFailure.InvalidGameState);
                return;
            }
            if(blockingEffect.PlayerId != play.PlayerId)
            {
                DispatchFailureDelegate(ServiceFailure.NotPlayersTurn);
                return;
            }
            ProcessEffect(blockingEffect);
        }

        private void ProcessEffect(Resolvable currentEffect)
        {
            currentEffect.Resolve();
            EffectCollectionProcessor.ProcessEffects(Effects);
            DispatchSuccessDelegate();
        }
    }
}
