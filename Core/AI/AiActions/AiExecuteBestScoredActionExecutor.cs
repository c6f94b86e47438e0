/*
 * Runs the best action the AI context has chosen. On the first update it builds an executor from
 * BestAvailableAction, or from DefaultAction when that is null, and opens a perf event. Later
 * updates drive that inner executor until it reports done. At that point it counts one move,
 * closes the perf event, and finishes.
 */
using BravoNor.Core.Application.PerfCategories;
using BravoNor.Engine;
using BravoNor.Engine.Performance;

namespace BravoNor.Core.AI.AiActions {
    public class AiExecuteBestScoredActionExecutor : AiActionExecutor<AiExecuteBestScoredActionDescriptor> {
        [Inject] public AiContext AiContext { private get; set; }
        [Inject] public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }
        [Inject] public PerfTracker PerfTracker{ private get; set; }
        private AiActionExecutor AiActionExecutor;
        
        protected override void OnUpdate() {
            if (!Done) {
                if (AiActionExecutor == null) { 
                    // The action is chosen only once, when the inner executor is first needed.
                    // Later changes to BestAvailableAction do not affect this run.
                    var actionDescriptor = AiContext.BestAvailableAction ?? AiContext.DefaultAction;
                    AiActionExecutor = AiActionExecutorFactory.CreateExecutorForDescriptor(actionDescriptor);
                    PerfTracker.StartEvent(typeof(Application.PerfCategories.AI), actionDescriptor.GetType(), actionDescriptor.ToDebugString);
                }
                // Done is checked before the update, so an inner executor that finishes during
                // UpdateAction is only noticed on the following call. Completion therefore lags by
                // one update.
                if (AiActionExecutor.IsDone()) {
                    AiContext.MovesMadeSoFar++;
                    PerfTracker.EndEvent();
                    Done = true;
                    return;
                }
                AiActionExecutor.UpdateAction();
            }
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            if (AiActionExecutor != null) {
                // The inner executor belongs to this executor and goes back to the pool with it.
                instanceManager.Return(AiActionExecutor);
            }
            AiActionExecutor = null;
        }
    }
}
