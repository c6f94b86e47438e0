/*
 * Describes an end-turn action for one player, and satisfies EndTurnActionDescriptor through a
 * property backed by a field. -1 means no player is set. Returning the descriptor to the pool
 * resets it to -1.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI.AiActions {
    public class AiEndTurnActionDescriptor : AiActionDescriptor, EndTurnActionDescriptor {
        private int BackingPlayerId = -1;
        public int PlayerId { get => BackingPlayerId; set => BackingPlayerId = value; }

        public override void HandleReturnToPool(InstanceManager instanceManager) {
            PlayerId = -1;
        }

        public override Type GetExecutorType() {
            return typeof(AiEndTurnActionExecutor);
        }

        public override string ToDebugString() {
            return $"{{EndTurn for PlayerId:{PlayerId}}}";
        }
    }
}
