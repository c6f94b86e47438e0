/*
 * Runs the end-mulligan action. It sends one EndMulligan play to EndMulliganService and waits for
 * the service's success or failure callback. Success and failure both finish the action.
 */
using System;
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiEndMulliganActionExecutor : AiActionExecutor<AiEndMulliganActionDescriptor> {
        [Inject] public EndMulliganService EndMulliganService { private get; set; }
        [Inject] public InstanceManager Instances { private get; set; }
        private bool ServiceCallInFlight;
        
        protected override void OnUpdate() {
            // ServiceCallInFlight makes sure the request is sent only once, no matter how many
            // update calls arrive while the call is pending.
            if (!ServiceCallInFlight) {
                ServiceCallInFlight = true;
                // The handlers are attached before Process, so a callback raised during Process
                // itself is still caught.
                Subscribe();
                EndMulligan();
            }
        }

        private void EndMulligan() {
            var endMulliganData = Instances.Acquire<Play>();
            endMulliganData.Type = PlayType.EndMulligan;
            endMulliganData.PlayerId = AiActionDescriptor.PlayerId;
            EndMulliganService.Process(endMulliganData);
            // The pooled Play is returned as soon as Process returns, so only the service's
            // synchronous use of it is covered.
            Instances.Return(endMulliganData);
        }
        
        private void Subscribe() {
            EndMulliganService.OnSuccess += HandleService;
            EndMulliganService.OnFailure += HandleFailService;
        }
        
        private void HandleService() {
            Unsubscribe();
            ServiceCallInFlight = false;
            Done = true;
        }
        
        private void Unsubscribe() {
             EndMulliganService.OnSuccess -= HandleService;
             EndMulliganService.OnFailure -= HandleFailService;
        }
        
        /// <summary>
        /// A failure is treated the same as success: the handlers are detached and the action ends,
        /// so the executor never stays pending.
        /// </summary>
        private void HandleFailService(ServiceFailure failReason) {
            HandleService();
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
