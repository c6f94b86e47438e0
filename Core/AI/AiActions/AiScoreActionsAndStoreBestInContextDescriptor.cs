/*
 * Lists candidate actions for one player, plus the simulation settings to apply to each.
 * AiScoreActionsAndStoreBestInContextExecutor scores every candidate and stores the best one in
 * AiContext.
 */
namespace BravoNor.Core.AI.AiActions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BravoNor.Engine;

    public class AiScoreActionsAndStoreBestInContextDescriptor : AiActionDescriptor
    {
        /// <summary>
        /// The list is readonly and reused across pool cycles; it is cleared on return rather than
        /// replaced.
        /// </summary>
        public readonly List<AiActionDescriptor> ActionsToSimulate = new List<AiActionDescriptor>();
        public int PlayerId = -1;
        public bool SimulateAndScoreMainPhase;
        public bool SimulateAndScoreSurprisePhase;
        public bool SimulateAndScoreTargeting;
        public int NumTurnsToFinish;

        public override Type GetExecutorType()
        {
            return typeof(AiScoreActionsAndStoreBestInContextExecutor);
        }

        public override string ToDebugString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var action in ActionsToSimulate)
            {
                stringBuilder.Append(action.ToDebugString());
            }
            // For example, two candidates give "{ScoreAndStoreBest [2 actions: …]}" with the child
            // strings joined without a separator.
            return $"{{ScoreAndStoreBest [{ActionsToSimulate.Count} actions: {stringBuilder}]}}";
        }

        /// <summary>
        /// The candidate descriptors themselves are not returned here; only the list is emptied.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            ActionsToSimulate.Clear();
            PlayerId = -1;
            SimulateAndScoreMainPhase = SimulateAndScoreSurprisePhase = SimulateAndScoreTargeting = false;
            NumTurnsToFinish = 0;
        }
    }
}
