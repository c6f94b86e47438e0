/*
 * Lets the owner of a SuperblockPhaseBlockingEffect at the front of the queue close that phase. It
 * resolves the blocker, then queues a KeepSuperblockCardEffect carrying the player's drawn card
 * and a SuperblockPhaseEndEffect. The queue is processed before success is reported.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services {
    public class LocalEndSuperblockService : BaseService, EndSuperblockService {

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public EffectCollectionProcessor EffectCollectionProcessor { private get; set; }

        public override void Process(Play play) {
            var superblockPhaseBlockingEffect = Effects.Peek() as SuperblockPhaseBlockingEffect;
            if (superblockPhaseBlockingEffect == null) {
                DispatchFailureDelegate(ServiceFailure.CantEndPhase);
                return;
            }

            // Only the player the blocker belongs to may end the phase; any other player gets
            // NotPlayersTurn.
            if (play.PlayerId != superblockPhaseBlockingEffect.PlayerId) {
                DispatchFailureDelegate(ServiceFailure.NotPlayersTurn);
                return;
            }
            // The blocker is resolved before processing, so the queue can move past it to the two
            // effects added next.
            superblockPhaseBlockingEffect.Resolve();
            AddKeepSuperblockCardEffect(superblockPhaseBlockingEffect);
            AddSuperblockPhaseEndEffect(superblockPhaseBlockingEffect);
            EffectCollectionProcessor.ProcessEffects(Effects);
            DispatchSuccessDelegate();
        }

        private void AddKeepSuperblockCardEffect(SuperblockPhaseBlockingEffect playerSuperBlockEffect) {
            var effect = InstanceManager.Acquire<KeepSuperblockCardEffect>();
            // The keep-card effect targets the blocker's player and reuses the card id that the
            // blocker recorded.
            effect.TargetId = playerSuperBlockEffect.PlayerId;
            effect.DrawnCardId = playerSuperBlockEffect.DrawnCardId;
            Effects.AddAfterCurrentGroup(effect);
        }

        /// <summary>
        /// Takes a plain Effect because only PlayerId is read from the blocker.
        /// </summary>
        private void AddSuperblockPhaseEndEffect(Effect blockingEffect) {
            var effect = InstanceManager.Acquire<SuperblockPhaseEndEffect>();
            effect.PlayerId = blockingEffect.PlayerId;
            Effects.AddAfterCurrentGroup(effect);
        }
    }
}
