/*
 * Describes one mulligan of a card. Unlike the play-card descriptors, it owns its Play: returning
 * the descriptor to the pool also returns MulliganData and clears the reference.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiMulliganCardActionDescriptor : AiActionDescriptor {
        public Play MulliganData;
        
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            instanceManager.Return(MulliganData);
            MulliganData = null;
        }

        public override Type GetExecutorType() {
            return typeof(AiMulliganCardActionExecutor);            
        }

        public override string ToDebugString() {
            // MulliganData must be set before this is called, or the call throws.
            return $"{{MulliganCard [{MulliganData.CardId} for player {MulliganData.PlayerId}]}}";
        }
    }
}
