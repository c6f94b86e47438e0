/*
 * Carries out the keep-card action. It sends one EndSuperblock play for the descriptor's player to
 * EndSuperblockService, and the action is done on the service's success or failure callback.
 */
using System;
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiKeepSuperblockCardActionExecutor : AiActionExecutor<AiKeepSuperblockCardActionDescriptor> {
        [Inject] public EndSuperblockService EndSuperblockService { private get; set; }
        [Inject] public InstanceManager Instances { private get; set; }
        private bool ServiceCallInFlight;
        
        protected override void OnUpdate() {
            // ServiceCallInFlight stops later update calls from sending a second request while the
            // first one is pending.
            if (!ServiceCallInFlight) {
                ServiceCallInFlight = true;
                // Subscribing first means a result raised synchronously during Process still
                // reaches the handlers.
                Subscribe();
                KeepSuperBlock();
            }
        }

        private void KeepSuperBlock() {
            var endSuperBlockData = Instances.Acquire<Play>();
            endSuperBlockData.Type = PlayType.EndSuperblock;
            endSuperBlockData.PlayerId = AiActionDescriptor.PlayerId;
            EndSuperblockService.Process(endSuperBlockData);
            // The request Play is returned to the pool immediately after Process, so it is valid
            // only during that call.
            Instances.Return(endSuperBlockData);
        }

        private void Subscribe() {
            EndSuperblockService.OnSuccess += HandleService;
            EndSuperblockService.OnFailure += HandleFailService;
        }

        /// <summary>
        /// Failure ends the action just as success does, so the AI moves on either way.
        /// </summary>
        private void HandleFailService(ServiceFailure reason) {
            HandleService();
        }

        private void HandleService() {
            Unsubscribe();
            ServiceCallInFlight = false;
            Done = true;
        }

        private void Unsubscribe() {
            EndSuperblockService.OnSuccess -= HandleService;
            EndSuperblockService.OnFailure -= HandleFailService;
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
