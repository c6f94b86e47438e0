/*
 * Defines the contract for pooled executors that carry out one queued AI action, one update call
 * at a time. The generic base class stores a descriptor cast to its own type and a Done flag that
 * subclasses set. The caller keeps calling UpdateAction until IsDone is true, and returning the
 * executor to the pool clears both fields.
 */
using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions {
    public interface AiActionExecutor : Poolable
    {
        void SetActionDescriptor(AiActionDescriptor descriptor);

        void UpdateAction();

        bool IsDone();

        float GetProgress();
    }

    public abstract class AiActionExecutor<T> : AiActionExecutor, Poolable where T : AiActionDescriptor {
        protected T AiActionDescriptor;
        protected bool Done;

        public void SetActionDescriptor(AiActionDescriptor descriptor) {
            // A descriptor of the wrong type throws an InvalidCastException here. The typed
            // overload goes through this method, so both paths share the same cast.
            AiActionDescriptor = (T) descriptor;
        }
        
        public void SetActionDescriptor(T descriptor) {
            SetActionDescriptor((AiActionDescriptor) descriptor);
        }
        
        public void UpdateAction() {
            OnUpdate();
        }

        public virtual bool IsDone() {
            return Done;
        }

        public virtual void HandleReturnToPool(InstanceManager instanceManager) {
            AiActionDescriptor = default(T);
            Done = false;
        }

        /// <summary>
        /// Progress is binary: 0 while running and 1 once Done is set, with no values in between.
        /// </summary>
        public virtual float GetProgress() {
            if (!Done) {
                return 0.0f;
            }
            return 1.0f;
        }

        protected abstract void OnUpdate();
    }
}
