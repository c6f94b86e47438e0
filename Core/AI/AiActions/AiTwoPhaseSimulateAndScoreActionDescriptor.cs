/*
 * Wraps an AiScoreActionsAndStoreBestInContextDescriptor for
 * AiTwoPhaseSimulateAndScoreActionExecutor and owns it: returning this descriptor to the pool also
 * returns the wrapped one.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using BravoNor.Engine;

    public class AiTwoPhaseSimulateAndScoreActionDescriptor : AiActionDescriptor
    {
        public AiScoreActionsAndStoreBestInContextDescriptor BaseDescriptor;

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            // The wrapped descriptor goes back to the same pool as this one, and the reference is
            // then dropped so a reused instance starts empty.
            instanceManager.Return(BaseDescriptor);
            BaseDescriptor = null;
        }

        public override Type GetExecutorType()
        {
            return typeof(AiTwoPhaseSimulateAndScoreActionExecutor);
        }

        public override string ToDebugString()
        {
            // "###" stands in when no base descriptor is set.
            var baseString = BaseDescriptor != null ? BaseDescriptor.ToDebugString() : "###";
            return $"{{TwoPhaseSimulateAndScore [{baseString}]}}";
        }
    }
}
