/*
 * Describes playing one card through the Play it carries. Returning the descriptor to the pool
 * only clears the reference, so whoever created the Play is responsible for returning it.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiPlayCardActionDescriptor : AiActionDescriptor, PlayCardActionDescriptor {
        public override Type GetExecutorType() {            
            return typeof(AiPlayCardActionExecutor);
        }
        
        public Play Play { get; set; }
        
        public override string ToDebugString() {
            // When the play has no targets, -1 stands in for the first target. For example, card
            // 12 played by player 1 with no targets at order 0 gives {PlayCard [12,1,[-1,0]]}.
            return $"{{PlayCard [{Play.CardId},{Play.PlayerId},[{(Play.Targets.Count > 0 ? Play.Targets[0] : -1)},{Play.OrderInTargetLocation}]]}}";
        }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            Play = null;
        }
    }
}
