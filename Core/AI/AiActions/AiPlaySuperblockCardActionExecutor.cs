/*
 * Carries out a superblock card play. It stamps the descriptor's Play with the PlaySuperblock
 * type, sends it to PlaySuperblockCardService once, and completes on the success or failure
 * callback. The type is written into the descriptor's own Play, so whatever play type it carried
 * before is overwritten.
 */
using BravoNor.Core.Application;
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiPlaySuperblockCardActionExecutor : AiActionExecutor<AiPlaySuperblockCardActionDescriptor> {
        [Inject] public PlaySuperblockCardService PlaySuperblockCardService { private get; set; }
        private bool ServiceCallInFlight;
        
        protected override void OnUpdate() {
            // The in-flight flag keeps the request to a single send. It is cleared only when the
            // executor is returned to the pool.
            if (!ServiceCallInFlight) {
                ServiceCallInFlight = true;
                // Handlers are attached before Process so that a callback raised synchronously
                // during the call still ends the action.
                Subscribe();
                AiActionDescriptor.Play.Type = PlayType.PlaySuperblock;
                PlaySuperblockCardService.Process(AiActionDescriptor.Play);
            } 
        }
        
        private void Subscribe() {
            PlaySuperblockCardService.OnSuccess += HandleService;
            PlaySuperblockCardService.OnFailure += HandleFailService;
        }
        
        /// <summary>
        /// A failed play completes the action just like a successful one, so the AI does not stall.
        /// </summary>
        private void HandleFailService(ServiceFailure reason) {
            HandleService();
        }
        
        private void HandleService() {
            Unsubscribe();
            Done = true;
        }
        
        private void Unsubscribe() {
            PlaySuperblockCardService.OnSuccess -= HandleService;
            PlaySuperblockCardService.OnFailure -= HandleFailService;
        }
        
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
