/*
 * Wraps another action descriptor so that it can run against a copied game state for the given
 * player. AiSimulateActionExecutor carries it out.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using BravoNor.Engine;

    public class AiSimulateActionDescriptor : AiActionDescriptor
    {
        public int PlayerId = -1;
        public AiActionDescriptor SimulatedActionDescriptor;

        public override Type GetExecutorType()
        {
            return typeof(AiSimulateActionExecutor);
        }

        public override string ToDebugString()
        {
            // "###" stands in for the wrapped string when no descriptor is set.
            var simulatedString = SimulatedActionDescriptor != null ? SimulatedActionDescriptor.ToDebugString() : "###";
            return $"{{Simulate [{simulatedString}]}}";
        }

        /// <summary>
        /// Only the wrapped descriptor is cleared; PlayerId keeps its last value.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            SimulatedActionDescriptor = null;
        }
    }
}
