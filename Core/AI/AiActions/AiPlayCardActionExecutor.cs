/*
 * Plays a card through PlayCardService on the first update, then waits for the service to report
 * success or failure. Either outcome unsubscribes both handlers and marks the action done. The
 * in-flight flag stays set until the executor goes back to the pool, so later updates never send
 * the play again.
 */
namespace BravoNor.Core.AI.AiActions
{
    using BravoNor.Core.Services;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;

    public class AiPlayCardActionExecutor : AiActionExecutor<AiPlayCardActionDescriptor>
    {
        [Inject]
        public PlayCardService PlayCardService { private get; set; }

        /// <summary>
        /// Set on the first update and cleared only by HandleReturnToPool, so each pooled use sends
        /// exactly one play.
        /// </summary>
        private bool ServiceCallInFlight;

        protected override void OnUpdate()
        {
            if (ServiceCallInFlight)
                return;
            ServiceCallInFlight = true;

            // The handlers are attached before Process is called, so a result raised during
            // Process still reaches them.
            Subscribe();

            // This stamps the type onto the Play object held by the descriptor itself, changing it
            // in place.
            AiActionDescriptor.Play.Type = PlayType.PlayCard;
            PlayCardService.Process(AiActionDescriptor.Play);
        }
        
        private void Subscribe()
        {
            PlayCardService.OnSuccess += HandleService;
            PlayCardService.OnFailure += HandleFailService;
        }

        private void HandleFailService(ServiceFailure reason)
        {
            // A failure ends the action the same way a success does, so the AI moves on either
            // way.
            HandleService();
        }

        private void HandleService()
        {
            Unsubscribe();

            Done = true;
        }

        private void Unsubscribe()
        {
            PlayCardService.OnSuccess -= HandleService;
            PlayCardService.OnFailure -= HandleFailService;
        }

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
