/*
 * Describes a surprise-phase card that the executor will either play or skip in favour of ending
 * the turn. It carries a Play that it does not own: returning the descriptor to the pool only
 * clears the reference.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiPlayOrSaveSurpriseCardActionDescriptor : AiActionDescriptor, PlayCardActionDescriptor {
        public override Type GetExecutorType() {            
            return typeof(AiPlayOrSaveSurpriseCardActionExecutor);
        }
        
        public Play Play { get; set; }
        
        public override string ToDebugString() {
            // The first target prints as -1 when Targets is empty. Play must be set before this is
            // called.
            return $"{{PlayOrSaveCard [{Play.CardId},{Play.PlayerId},[{(Play.Targets.Count > 0 ? Play.Targets[0] : -1)},{Play.OrderInTargetLocation}]]}}";
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            Play = null;
        }
    }
}
