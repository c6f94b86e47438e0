/*
 * Names one target for a player to select; AiSelectTargetActionExecutor carries out the selection.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using BravoNor.Engine;

    public class AiSelectTargetActionDescriptor : AiActionDescriptor
    {
        public int PlayerId = -1;
        public int TargetId = -1;

        public override Type GetExecutorType()
        {
            return typeof(AiSelectTargetActionExecutor);
        }

        public override string ToDebugString()
        {
            return $"{{SelectTarget [{TargetId}]}}";
        }

        /// <summary>
        /// Only TargetId goes back to -1; PlayerId keeps the value it last held.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            TargetId = -1;
        }
    }
}
