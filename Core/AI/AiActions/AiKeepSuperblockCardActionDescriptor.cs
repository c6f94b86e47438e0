/*
 * Describes the action that keeps the current card and ends the superblock phase for a player. It
 * implements EndTurnActionDescriptor through a PlayerId property with a backing field. -1 means
 * unset, and the field is reset to -1 when the descriptor is returned to the pool.
 */
using System;
using BravoNor.Core.Application;
using BravoNor.Core.Application.PerfCategories;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Performance;

namespace BravoNor.Core.AI.AiActions {
    public class AiKeepSuperblockCardActionDescriptor : AiActionDescriptor, EndTurnActionDescriptor {
        private int BackingPlayerId = -1;
        public int PlayerId { get => BackingPlayerId; set => BackingPlayerId = value; }
        
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            BackingPlayerId = -1;
        }

        public override Type GetExecutorType() {            
            return typeof(AiKeepSuperblockCardActionExecutor);
        }

        public override string ToDebugString() {
            return "{KeepCard}";
        }
    }
}
