/*
 * Asks TargetEntityFinder for the targets the pending prompt allows, then queues either one
 * select-target action with a target drawn by the injected MtRandom or, when the list is empty, an
 * end-turn action.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Picks one valid target uniformly at random; with no valid target it ends the turn, like the
    /// scoring strategy.
    /// </summary>
    public class SelectRandomTargetAiSelectTargetStrategy : AiSelectTargetStrategy
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { private get; set; }

        [Inject]
        public MtRandom Random { private get; set; }

        public override void EnqueueActions(int playerId, ChooseTargetBlockingEffect blockingEffect, AiActionQueue actionQueue)
        {
            PoolableList<int> validTargets = TargetFinder.FindValidTargetsFromEffect(blockingEffect);
            if (validTargets.Count == 0)
            {
                AiEndTurnActionDescriptor endTurn = InstanceManager.Acquire<AiEndTurnActionDescriptor>(true);
                endTurn.PlayerId = playerId;
                actionQueue.EnqueueAction(endTurn);
            }
            else
            {
                AiSelectTargetActionDescriptor selectTarget = InstanceManager.Acquire<AiSelectTargetActionDescriptor>(true);
                // The random draw is used as an index into validTargets, so the chosen id always
                // comes from the list the finder returned.
                selectTarget.TargetId = validTargets[Random.Next(validTargets.Count)];
                selectTarget.PlayerId = playerId;
                actionQueue.EnqueueAction(selectTarget);
            }
            // The list goes back to InstanceManager on both branches, after the target id has been
            // copied out, so it must not be read after this line.
            InstanceManager.Return(validTargets);
        }
    }
}
