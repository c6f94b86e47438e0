/*
 * Describes the action that ends the mulligan phase for one player. -1 marks PlayerId as unset,
 * and the value is reset to -1 when the descriptor goes back to the pool.
 */
using System;
using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions {
    public class AiEndMulliganActionDescriptor : AiActionDescriptor {
        public int PlayerId = -1;
        
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            PlayerId = -1;
        }

        public override Type GetExecutorType() {
            return typeof(AiEndMulliganActionExecutor);
        }

        public override string ToDebugString() {
            return "{EndMulligan}";
        }
    }
}
