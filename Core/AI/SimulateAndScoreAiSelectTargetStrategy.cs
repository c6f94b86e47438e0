/*
 * Chooses a target for a pending choose-target effect by counting the valid targets. With none it
 * queues an end-turn action, and with exactly one it selects that target directly, with no
 * simulation. With several it queues a scoring descriptor that simulates each target selection,
 * followed by an action that runs the best-scored one. AiContext.DefaultAction is set to the first
 * target, and the pooled target list is returned on every path.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulateAndScoreAiSelectTargetStrategy : AiSelectTargetStrategy
    {
        [Inject]
        public AiContext AiContext { private get; set; }

        [Inject]
        public AiConfigurationFactory AiConfigurationFactory { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { private get; set; }

        public override void EnqueueActions(int playerId, ChooseTargetBlockingEffect blockingEffect, AiActionQueue actionQueue)
        {
            FactionType faction = FactionUtils.GetFactionType(EntityModel, playerId);
            AiConfiguration configuration = AiConfigurationFactory.GetAiConfigurationForFaction(faction);
            PoolableList<int> validTargets = TargetFinder.FindValidTargetsFromEffect(blockingEffect);
            if (validTargets.Count == 0)
            {
                AiEndTurnActionDescriptor endTurn = InstanceManager.Acquire<AiEndTurnActionDescriptor>(true);
                endTurn.PlayerId = playerId;
                actionQueue.EnqueueAction(endTurn);
            }
            else if (validTargets.Count == 1)
            {
                AiSelectTargetActionDescriptor selectTarget = InstanceManager.Acquire<AiSelectTargetActionDescriptor>(true);
                selectTarget.TargetId = validTargets [0];
                selectTarget.PlayerId = playerId;
                actionQueue.EnqueueAction(selectTarget);
            }
            else
            {
                // Main-phase and surprise-phase scoring are switched off, so recursive simulations
                // below this point do not score plays. Targeting is scored again only while the
                // current depth is below the configured maximum; for example, with a maximum of 1,
                // targeting is scored at depth 0 and not at depth 1.
                AiScoreActionsAndStoreBestInContextDescriptor score = InstanceManager.Acquire<AiScoreActionsAndStoreBestInContextDescriptor>(true);
                score.PlayerId = playerId;
                score.SimulateAndScoreMainPhase = false;
                score.SimulateAndScoreSurprisePhase = false;
                score.SimulateAndScoreTargeting = AiContext.GetSimulationDepth() < configuration.GetMaxSimulationDepthForScoredTargeting();
                score.NumTurnsToFinish = configuration.GetNumberOfTurnsToFinishBeforeScoringTargets();

                foreach (int target in validTargets)
                {
                    AiSelectTargetActionDescriptor selectTarget = InstanceManager.Acquire<AiSelectTargetActionDescriptor>(true);
                    selectTarget.TargetId = target;
                    selectTarget.PlayerId = playerId;

                    score.ActionsToSimulate.Add(selectTarget);
                }

                actionQueue.EnqueueAction(score);
                // The first candidate becomes the context's default action, so a concrete target
                // is recorded even before scoring has picked a best one.
                AiContext.DefaultAction = score.ActionsToSimulate [0];
                actionQueue.EnqueueAction(InstanceManager.Acquire<AiExecuteBestScoredActionDescriptor>(true));
            }
            InstanceManager.Return(validTargets);
        }
    }
}
