/*
 * Runs an end-turn action. It builds a pooled Play whose type comes from
 * GetCurrentEndTurnPlayType, hands it to EndTurnService, and completes on the service's success or
 * failure callback. The play type depends on the game state at the moment the request is sent, not
 * when the action was queued.
 */
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiEndTurnActionExecutor : AiActionExecutor<AiEndTurnActionDescriptor> {
        [Inject] public EndTurnService EndTurnService { private get; set; }
        [Inject] public InstanceManager Instances { private get; set; }
        [Inject] public GameStateUtils GameStateUtils { private get; set; }
        private bool ServiceCallInFlight;
        
        protected override void OnUpdate() {
            // The in-flight flag keeps repeated update calls from sending the end-turn request
            // more than once.
            if (!ServiceCallInFlight) {
                ServiceCallInFlight = true;
                // Subscribing before EndTurn is called means a callback raised synchronously
                // inside Process is not missed.
                Subscribe();
                EndTurn();
            }
        }
        
        private void EndTurn() {
            var endTurnData = Instances.Acquire<Play>();
            endTurnData.Type = GameStateUtils.GetCurrentEndTurnPlayType();
            endTurnData.PlayerId = AiActionDescriptor.PlayerId;
            EndTurnService.Process(endTurnData);
            // The Play goes back to the pool right after Process returns. The service's use of it
            // is therefore limited to that call.
            Instances.Return(endTurnData);
        }
        
        private void Subscribe() {
            EndTurnService.OnSuccess += HandleService;
            EndTurnService.OnFailure += HandleFailService;
        }
        
        private void HandleService() {
            Unsubscribe();
            ServiceCallInFlight = false;
            Done = true;
        }
        
        /// <summary>
        /// A failure is treated like success: the action ends either way, so the AI moves on
        /// instead of waiting.
        /// </summary>
        private void HandleFailService(ServiceFailure failReason) {
            HandleService();
        }
        
        private void Unsubscribe() {
            EndTurnService.OnSuccess -= HandleService;
            EndTurnService.OnFailure -= HandleFailService;
        }
        
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
