/*
 * Holds the AI's pending action descriptors in first-in, first-out order. The generator fills the
 * queue and its consumers read or remove actions from the front.
 */
using System.Collections.Generic;

namespace BravoNor.Core.AI.AiActions {
    public class AiActionQueue {
        private readonly Queue<AiActionDescriptor> AiActions = new Queue<AiActionDescriptor>();

        public virtual void EnqueueAction(AiActionDescriptor action) {
            AiActions.Enqueue(action);
        }

        public virtual bool HasAction() {
            return AiActions.Count > 0;
        }

        /// <summary>
        /// PeekAction and DeqeueueAction throw InvalidOperationException on an empty queue, so
        /// check HasAction first.
        /// </summary>
        public virtual AiActionDescriptor PeekAction() {
            return AiActions.Peek();
        }

        public virtual AiActionDescriptor DeqeueueAction() {
            return AiActions.Dequeue();
        }

        public virtual int GetActionCount() {
            return AiActions.Count;
        }

    }
}
