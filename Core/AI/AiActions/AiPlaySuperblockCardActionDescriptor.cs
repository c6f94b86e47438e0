/*
 * Describes playing a card during the superblock phase using the Play it carries. Its debug string
 * uses the same PlayCard label as AiPlayCardActionDescriptor. It does not own the Play: returning
 * it to the pool only clears the reference.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiPlaySuperblockCardActionDescriptor : AiActionDescriptor, PlayCardActionDescriptor {
        public override Type GetExecutorType() {            
            return typeof(AiPlaySuperblockCardActionExecutor);
        }
        
        public Play Play { get; set; }
        
        public override string ToDebugString() {
            // -1 appears in place of the first target when Targets is empty. Play must be non-null
            // here.
            return $"{{PlayCard [{Play.CardId},{Play.PlayerId},[{(Play.Targets.Count > 0 ? Play.Targets[0] : -1)},{Play.OrderInTargetLocation}]]}}";
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            Play = null;
        }
    }
}
