/*
 * Mulligans one card during the mulligan phase. The front of the queue must be a
 * MulliganPhaseBlockingEffect and MulliganValidator must accept the play. It then queues a
 * MulliganEffect on the play's CardId, resolves the current blocker, queues a new blocker of the
 * same type and processes the queue. The phase stays blocked afterward, so further mulligan plays
 * remain possible.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services {
    public class LocalMulliganService : BaseService, MulliganService {
        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public MulliganValidator MulliganValidator { private get; set; }

        public override void Process(Play play) {
            var validationFailure = ValidateMulligan(play);
            // NoFailure marks a valid play; any other value is dispatched unchanged.
            if (validationFailure != ServiceFailure.NoFailure) {
                DispatchFailureDelegate(validationFailure);
                return;
            }
            AddMulliganEffect(play);
            ReInsertBlockingEffect();
            EffectCollectionProcessor.ProcessEffects(Effects);
            DispatchSuccessDelegate();
        }

        private ServiceFailure ValidateMulligan(Play data) {
            if (!(Effects.Peek() is MulliganPhaseBlockingEffect)) {
                return ServiceFailure.NotMulliganPhase;
            }
            return MulliganValidator.ValidateMulligan(data);
        }

        private void AddMulliganEffect(Play data) {
            var effect = Instances.Acquire<MulliganEffect>();
            effect.TargetId = data.CardId;
            Effects.AddAfterCurrentGroup(effect);
        }

        private void ReInsertBlockingEffect() {
            var blocker = Effects.Peek();
            // Resolving the front blocker lets processing reach the MulliganEffect, while the new
            // blocker of the same runtime type, queued behind it, keeps the phase waiting.
            blocker.Resolve();
            var newBlocker = (Effect)Instances.Acquire(blocker.GetType());
            Effects.AddAfterCurrentGroup(newBlocker);
        }
    }
}
