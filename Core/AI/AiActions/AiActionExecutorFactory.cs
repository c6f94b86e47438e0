/*
 * Builds the executor for a descriptor. It takes the executor type the descriptor reports,
 * acquires an instance from the pool, and binds the descriptor to it before returning it.
 */
using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions {
    public class AiActionExecutorFactory {
        [Inject] public InstanceManager InstanceManager { private get; set; }

        public virtual AiActionExecutor CreateExecutorForDescriptor(AiActionDescriptor descriptor) {
            var executorType = descriptor.GetExecutorType();
            var executor = (AiActionExecutor) InstanceManager.Acquire(executorType);
            executor.SetActionDescriptor(descriptor);
            return executor;
        }
    }
}
