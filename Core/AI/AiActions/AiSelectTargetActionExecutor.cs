/*
 * Sends one SelectTarget play for the descriptor's player and target to SelectTargetService, then
 * waits for the success or failure event. Either event ends the action. The Play is taken from the
 * pool, given a single target, and returned as soon as Process comes back.
 */
namespace BravoNor.Core.AI.AiActions
{
    using BravoNor.Core.Services;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;

    public class AiSelectTargetActionExecutor : AiActionExecutor<AiSelectTargetActionDescriptor>
    {
        [Inject]
        public SelectTargetService SelectTargetService { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        private bool ServiceCallInFlight;

        protected override void OnUpdate()
        {
            if (ServiceCallInFlight)
                return;
            // The flag blocks a second send while the first is still waiting for a result.
            ServiceCallInFlight = true;

            // Handlers are attached before the play is sent, so a result raised inside Process is
            // not missed.
            Subscribe();
            SelectTarget();
        }

        private void SelectTarget()
        {
            var play = Instances.Acquire<Play>();
            play.Type = PlayType.SelectTarget;
            play.PlayerId = AiActionDescriptor.PlayerId;
            play.Targets.Add(AiActionDescriptor.TargetId);

            SelectTargetService.Process(play);

            // The play goes back to the pool as soon as Process returns.
            Instances.Return(play);
        }

        private void Subscribe()
        {
            SelectTargetService.OnSuccess += HandleService;
            SelectTargetService.OnFailure += HandleFailService;
        }

        private void HandleFailService(ServiceFailure reason)
        {
            HandleService();
        }

        private void HandleService()
        {
            Unsubscribe();
            // The flag is cleared on completion as well as on pool return.
            ServiceCallInFlight = false;
            Done = true;
        }

        private void Unsubscribe()
        {
            SelectTargetService.OnSuccess -= HandleService;
            SelectTargetService.OnFailure -= HandleFailService;
        }

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            base.HandleReturnToPool(instanceManager);
            ServiceCallInFlight = false;
        }
    }
}
