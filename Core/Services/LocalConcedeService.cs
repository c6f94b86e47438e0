/*
 * Handles a concede play locally. A pooled validator checks the play, and on success a
 * ConcedeEffect for the conceding player is queued and the effect queue is processed at once
 * before success is reported. The validator and the failure list both come from InstanceManager
 * and go back to it once the play is handled.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services {
    public class LocalConcedeService : BaseService, ConcedeService {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EffectCollectionProcessor EffectsProcessor { private get; set; }

        [Inject]
        public ValidatorFactory ValidatorFactory { private get; set; }

        public override void Process(Play play) {
            var validator = ValidatorFactory.CreateConcedeValidator();
            ValidatePlay(play, validator);
            // The validator goes back to the pool after both the success path and the failure
            // path.
            Instances.Return(validator);
        }

        private void ValidatePlay(Play play, Validator validator) {
            var failures = Instances.Acquire<PoolableList<ServiceFailure>>(false);
            var didSucceed = validator.Validate(play, failures);
            if (!didSucceed) {
                // Only the first recorded failure is reported, so a failed validation has to add
                // at least one entry to the list.
                DispatchFailureDelegate(failures[0]);
            } else {
                SimulatePlay(play);
            }
            Instances.Return(failures);
        }

        private void SimulatePlay(Play play) {
            AddConcedeEffect(play.PlayerId);
            EffectsProcessor.ProcessEffects(Effects);
            DispatchSuccessDelegate();
        }

        private void AddConcedeEffect(int playerId) {
            ConcedeEffect effect = Instances.Acquire<ConcedeEffect>();
            effect.PlayerId = playerId;
            // The other services in this folder queue with AddAfterCurrentGroup, but the concede
            // goes through InterruptQueue.
            Effects.InterruptQueue(effect);
        }
    }
}
