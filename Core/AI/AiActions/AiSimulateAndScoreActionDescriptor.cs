/*
 * Holds one candidate action to simulate for a player, how many turns to play afterwards, and
 * which phases to simulate and score. AiSimulateAndScoreActionExecutor turns it into one score.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using BravoNor.Engine;

    public class AiSimulateAndScoreActionDescriptor : AiActionDescriptor
    {
        public int PlayerId = -1;
        public AiActionDescriptor SimulatedActionDescriptor;
        public bool SimulateAndScoreMainPhase;
        public bool SimulateAndScoreSurprisePhase;
        public bool SimulateAndScoreTargeting;
        public int NumTurnsToFinish;

        public override Type GetExecutorType()
        {
            return typeof(AiSimulateAndScoreActionExecutor);
        }

        public override string ToDebugString()
        {
            // "###" stands in when no candidate is set.
            var simulatedString = SimulatedActionDescriptor != null ? SimulatedActionDescriptor.ToDebugString() : "###";
            return $"{{SimulateAndScore [{simulatedString}]}}";
        }

        /// <summary>
        /// Every field returns to its default. The candidate is only dereferenced, not returned,
        /// since it still belongs to the caller's list.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            SimulatedActionDescriptor = null;
            PlayerId = -1;
            SimulateAndScoreMainPhase = SimulateAndScoreSurprisePhase = SimulateAndScoreTargeting = false;
            NumTurnsToFinish = 0;
        }
    }
}
