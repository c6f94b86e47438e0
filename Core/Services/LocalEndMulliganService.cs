/*
 * Ends the mulligan for one player, but only while a MulliganPhaseBlockingEffect is at the front
 * of the effect queue. It queues an EndMulliganEffect and a fresh blocker of the same type, then
 * resolves the current blocker and runs the queue. If no player entity still has a Mulligan
 * component after that, it queues MulliganPhaseEndEffect and resolves the fresh blocker too, so
 * the phase can finish.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services {
    public class LocalEndMulliganService : BaseService, EndMulliganService {
        [Inject]
        public EffectCollection EffectCollection { private get; set; }

        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        [Inject]
        public PlayerEntityFinder PlayerEntityFinder { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        public override void Process(Play play) {
            var blockingEffect = EffectCollection.Peek() as MulliganPhaseBlockingEffect;
            if (blockingEffect == null) {
                DispatchFailureDelegate(ServiceFailure.NotMulliganPhase);
                return;
            }
            if (!CanPlayerEndMulligan(play.PlayerId)) {
                DispatchFailureDelegate(ServiceFailure.MulliganCardRequired);
                return;
            }
            SetPlayerEndedMulligan(play.PlayerId);
            // The replacement blocker is queued before the old one resolves, so the queue keeps
            // blocking on the mulligan phase for the other players.
            var newBlockingEffect = AddNewBlockingEffect(blockingEffect);
            ResolveBlockingEffect(blockingEffect);
            // This is checked after processing, so the EndMulliganEffect queued above has already
            // run. An empty result means no player entity still has a Mulligan component.
            if (ShouldEndMulliganPhase()) {
                var effect = Instances.Acquire<MulliganPhaseEndEffect>(false);
                EffectCollection.AddAfterCurrentGroup(effect);
                // Resolving the replacement blocker as well lets processing reach
                // MulliganPhaseEndEffect instead of waiting for another end-mulligan play.
                ResolveBlockingEffect(newBlockingEffect);
            }
            DispatchSuccessDelegate();
        }

        private void ResolveBlockingEffect(MulliganPhaseBlockingEffect blockingEffect) {
            blockingEffect.Resolve();
            EffectCollectionProcessor.ProcessEffects(EffectCollection);
        }

        private MulliganPhaseBlockingEffect AddNewBlockingEffect(MulliganPhaseBlockingEffect blockingEffect) {
            // The blocker is acquired by its runtime type, so a subclass of
            // MulliganPhaseBlockingEffect is replaced with the same subclass.
            var newBlockingEffect = (MulliganPhaseBlockingEffect)Instances.Acquire(blockingEffect.GetType());
            EffectCollection.AddAfterCurrentGroup(newBlockingEffect);
            return newBlockingEffect;
        }

        private bool CanPlayerEndMulligan(int playerId) {
            Mulligan mulligan = EntityModel.GetComponentByEntityId<Mulligan>(playerId);
            return mulligan != null;
        }

        private void SetPlayerEndedMulligan(int playerId) {
            var effect = Instances.Acquire<EndMulliganEffect>();
            effect.PlayerId = playerId;
            EffectCollection.AddAfterCurrentGroup(effect);
        }

        private bool ShouldEndMulliganPhase() {
            // The Mulligan component is passed as the filter, so this finds the player entities
            // that still carry one.
            var playerEntities = PlayerEntityFinder.FindPlayerEntitiesWithComponent(typeof(Mulligan));
            return playerEntities.Count == 0;
        }
    }
}
