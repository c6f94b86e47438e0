/*
 * Carries the settings for one run of a simulated game: the player it is for, which phases to
 * simulate and score, and how many turns to play through. AiRunSimulationActionExecutor carries
 * out the run.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using BravoNor.Engine;

    public class AiRunSimulationActionDescriptor : AiActionDescriptor
    {
        public bool SimulateAndScoreMainPhase;
        public bool SimulateAndScoreSurprisePhase;
        public bool SimulateAndScoreSelectTargets;
        public int NumTurnsToFinish;
        /// <summary>
        /// -1 means no player has been set.
        /// </summary>
        public int PlayerId = -1;

        public override Type GetExecutorType()
        {
            return typeof(AiRunSimulationActionExecutor);
        }

        public override string ToDebugString()
        {
            return $"{{RunSimulation [player: {PlayerId}, sim main: {SimulateAndScoreMainPhase}, surprise: {SimulateAndScoreSurprisePhase}, targeting: {SimulateAndScoreSelectTargets}, turns: {NumTurnsToFinish}]}}";
        }

        /// <summary>
        /// Every field returns to its declared default, so a reused descriptor starts out like a
        /// new one.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            SimulateAndScoreMainPhase = SimulateAndScoreSurprisePhase = SimulateAndScoreSelectTargets = false;
            PlayerId = -1;
            NumTurnsToFinish = 0;
        }
    }
}
