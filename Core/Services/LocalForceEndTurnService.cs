/*
 * Forces the current phase to end for a player. It looks at the blocking effect at the front of
 * the queue and hands off to the matching local service: EndTurnService for main and surprise
 * phases, EndSuperblockService, SelectRandomTargetService for targeting, or EndMulliganService. It
 * subscribes to that service before calling Process and forwards the service's success or failure
 * as its own. When an interrupt phase ends, the next blocker belongs to the same player, and that
 * player had a TurnTimer at the start, it repeats the attempt so the player's own turn ends as
 * well. PlayerId and EndingDuringPlayersTurn carry that decision across the callbacks.
 */
using System;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Services {
    public class LocalForceEndTurnService : BaseService, ForceEndTurnService {

        /// <summary>
        /// Set at the start of each Process call and read again in the success callbacks, after the
        /// delegated service finishes.
        /// </summary>
        private int PlayerId;
        /// <summary>
        /// Captured before any delegated service runs, so the decision made after an interrupt does
        /// not depend on the TurnTimer's later state.
        /// </summary>
        private bool EndingDuringPlayersTurn;

        [Inject(PvpContextKey.LocalService)]
        public EndTurnService EndTurnService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public EndSuperblockService EndSuperblockService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public SelectRandomTargetService SelectRandomTargetService { private get; set; }

        [Inject(PvpContextKey.LocalService)]
        public EndMulliganService EndMulliganService { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        public override void Process(Play play) {
            PlayerId = play.PlayerId;
            var entity = Model.GetEntityById(PlayerId);
            EndingDuringPlayersTurn = entity.HasComponent<TurnTimer>();
            var blockingEffect = Effects.Peek();
            // A blocker of any type not handled in TryEndTurn is reported as NotMyTurn.
            if (!TryEndTurn(blockingEffect)) {
                DispatchFailureDelegate(ServiceFailure.NotMyTurn);
            }
        }

        /// <summary>
        /// Returns false without acting when no handler matches the blocker type. Otherwise the
        /// chosen service's result reaches this service through its subscription.
        /// </summary>
        private bool TryEndTurn(Effect blockingEffect) {
            if (blockingEffect is MainPhaseBlockingEffect) {
                EndMainPhase();
            } else if (blockingEffect is SurprisePhaseBlockingEffect) {
                EndSurprisePhase();
            } else if (blockingEffect is SuperblockPhaseBlockingEffect) {
                EndSuperblockPhase();
            } else if (blockingEffect is ChooseTargetBlockingEffect) {
                EndTargetingPhase();
            } else if (blockingEffect is MulliganPhaseBlockingEffect) {
                EndMulligan();
            } else {
                return false;
            }
            return true;
        }

        private void EndMulligan() {
            // Each handler subscribes before calling Process, so a result dispatched during
            // Process is still forwarded.
            HookIntoMainPhaseEndService(EndMulliganService);
            EndMulliganService.Process(new Play {
                Type = PlayType.EndMulligan,
                PlayerId = PlayerId
            });
        }

        private void EndMainPhase() {
            HookIntoMainPhaseEndService(EndTurnService);
            EndTurnService.Process(new Play {
                Type = PlayType.EndMainPhase,
                PlayerId = PlayerId
            });
        }

        private void EndSurprisePhase() {
            HookIntoMainPhaseEndService(EndTurnService);
            EndTurnService.Process(new Play {
                Type = PlayType.EndSurprisePhase,
                PlayerId = PlayerId
            });
        }

        private void EndSuperblockPhase() {
            // Interrupt phases use the interrupt callbacks, which may go on to end the player's
            // turn after the interrupt closes.
            HookIntoInterruptPhaseEndService(EndSuperblockService);
            EndSuperblockService.Process(new Play {
                Type= PlayType.EndSuperblockPhase,
                PlayerId = PlayerId
            });
        }

        private void EndTargetingPhase() {
            HookIntoInterruptPhaseEndService(SelectRandomTargetService);
            SelectRandomTargetService.Process(new Play {
                Type = PlayType.SelectRandomTarget,
                PlayerId = PlayerId
            });
        }

        private void HookIntoMainPhaseEndService(Service service) {
            var subscription = new ServiceSubscription();
            subscription.Subscribe(service, HandleEndMainPhaseSuccess, HandleEndMainPhaseFailure);
        }

        private void HookIntoInterruptPhaseEndService(Service service) {
            var subscription = new ServiceSubscription();
            subscription.Subscribe(service, HandleEndInterruptPhaseSuccess, HandleEndInterruptPhaseFailure);
        }

        private void HandleEndInterruptPhaseSuccess() {
            // Looks at the blocker left once the interrupt has ended. If it belongs to another
            // player, the forced end stops and success is reported.
            var blockingEffect = Effects.Peek();
            if (PlayerId != blockingEffect.PlayerId) {
                DispatchSuccessDelegate();
                return;
            }
            EndPlayersTurnAfterInterruptEnded(blockingEffect);
        }

        /// <summary>
        /// For example, a player with a TurnTimer forced out of a superblock phase, with their own
        /// MainPhaseBlockingEffect next, goes on to EndMainPhase. A player without a TurnTimer
        /// stops once the interrupt ends. Because TryEndTurn can choose another interrupt handler,
        /// a chain of interrupts for the same player is ended one after another.
        /// </summary>
        private void EndPlayersTurnAfterInterruptEnded(Effect blockingEffect) {
            if (EndingDuringPlayersTurn) {
                // If no handler matches the next blocker, ending the interrupt alone counts as
                // success.
                if (!TryEndTurn(blockingEffect)) {
                    DispatchSuccessDelegate();
                }
            } else {
                DispatchSuccessDelegate();
            }
        }

        private void HandleEndInterruptPhaseFailure(ServiceFailure failure) {
            DispatchFailureDelegate(failure);
        }

        private void HandleEndMainPhaseSuccess() {
            DispatchSuccessDelegate();
        }

        private void HandleEndMainPhaseFailure (ServiceFailure serviceFailure) {
            DispatchFailureDelegate(serviceFailure);
        }
    }
}
