/*
 * Carries out a mulligan action. It passes the descriptor's own Play straight to MulliganService
 * and finishes on the success or failure callback. The Play stays owned by the descriptor, which
 * returns it when the descriptor itself goes back to the pool.
 */
using BravoNor.Core.Application;
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions {
    public class AiMulliganCardActionExecutor : AiActionExecutor<AiMulliganCardActionDescriptor> {
        
        [Inject] public MulliganService MulliganService { private get; set; }
        private bool ServiceCallInFlight;

        protected override void OnUpdate() {
            // The in-flight flag ensures Process is called once per executor use. It is cleared
            // only when the executor is returned to the pool.
            if (!ServiceCallInFlight) {
                ServiceCallInFlight = true;
                // The handlers are attached before Process so that a callback raised during the
                // call still completes the action.
                Subscribe();
                MulliganService.Process(AiActionDescriptor.MulliganData);
            } 
        }
        
        private void Subscribe() {
            MulliganService.OnSuccess += HandleService;
            MulliganService.OnFailure += HandleFailService;
        }
        
        /// <summary>
        /// A failure still completes the action, so the AI never waits on a mulligan that failed.
        /// </summary>
        private void HandleFailService(ServiceFailure reason) {
            HandleService();
        }
        
        private void HandleService() {
            Unsubscribe();
            Done = true;
        }
        
        private void Unsubscribe() {
            MulliganService.OnSuccess -= HandleService;
            MulliganService.OnFailure -= HandleFailService;
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
