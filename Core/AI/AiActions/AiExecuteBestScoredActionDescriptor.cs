/*
 * Holds no data. It only points to the executor that carries out whichever action the AI context
 * currently rates best.
 */
using System;
using BravoNor.Engine;

namespace BravoNor.Core.AI.AiActions {
    public class AiExecuteBestScoredActionDescriptor : AiActionDescriptor {
        public override void HandleReturnToPool(InstanceManager instanceManager) {
        }

        public override Type GetExecutorType() {
            return typeof(AiExecuteBestScoredActionExecutor);
        }

        public override string ToDebugString() {
            return "{ExecuteBestScored}";
        }
    }
}
