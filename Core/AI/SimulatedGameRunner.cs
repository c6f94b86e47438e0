/*
 * Prepares, scores and resets the game inside a simulation injector. Before a simulated run, the
 * strategy decider is given a cheap default for every player: end the turn, pick a random target,
 * keep superblock cards. Only the active player gets scored strategies, chosen by flags. After the
 * run, the board is scored for a player against the opponent's hero.
 * ClearSimulationStrategyDeciderOverrides and ResetGameState then undo per-player overrides and
 * game state, so the same injector can be reused.
 */
using BravoNor.Core.Systems;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Performance;
using BravoNor.Engine.Queries;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulatedGameRunner
    {
        [Inject]
        public EntityFinder EntityFinder { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public virtual void ConfigureSimulationStrategyDeciderForRecursion(IInjector simulatedInjector,
            int activePlayer,
            bool simulateAndScoreMainPhase,
            bool simulateAndScoreSurprisePhase,
            bool simulateAndScoreTargeting)
        {
            // This cast depends on AiStrategyDecider being bound to
            // ManuallyConfiguredAiStrategyDecider, as AiBinder does.
            ManuallyConfiguredAiStrategyDecider stratDecider = (ManuallyConfiguredAiStrategyDecider)simulatedInjector.binder.GetInstance<AiStrategyDecider>();
            stratDecider.SetDefaultMainPhaseStrategy(simulatedInjector.binder.GetInstance<EndTurnAiMainPhaseStrategy>());
            stratDecider.SetDefaultSelectTargetStrategy(simulatedInjector.binder.GetInstance<SelectRandomTargetAiSelectTargetStrategy>());
            stratDecider.SetDefaultSurprisePhaseStrategy(simulatedInjector.binder.GetInstance<EndTurnAiMainPhaseStrategy>());
            stratDecider.SetDefaultPlaySuperblockPhaseStrategy(simulatedInjector.binder.GetInstance<KeepCardAiSuperblockPhasePhaseStrategy>());

            if (simulateAndScoreMainPhase)
            {
                stratDecider.SetMainPhaseStrategyForPlayer(activePlayer, simulatedInjector.binder.GetInstance<SimulateAndScoreAiMainPhaseStrategy>());
            }
            if (simulateAndScoreSurprisePhase)
            {
                stratDecider.SetSurprisePhaseStrategyForPlayer(activePlayer, simulatedInjector.binder.GetInstance<SimulateAndScoreAiSurprisePhaseStrategy>());
            }
            // Scored superblock play follows the main-phase flag, since there is no separate
            // superblock flag.
            if (simulateAndScoreMainPhase)
            {
                stratDecider.SetPlaySuperblockStrategyForPlayer(activePlayer, simulatedInjector.binder.GetInstance<SimulateAndScoreAiSuperblockPhasePhaseStrategy>());
            }
            if (simulateAndScoreTargeting)
            {
                stratDecider.SetSelectTargetStrategyForPlayer(activePlayer, simulatedInjector.binder.GetInstance<SimulateAndScoreAiSelectTargetStrategy>());
            }
        }

        public virtual void ClearSimulationStrategyDeciderOverrides(IInjector simulatedInjector)
        {
            ((ManuallyConfiguredAiStrategyDecider)simulatedInjector.binder.GetInstance<AiStrategyDecider>()).ClearOverrides();
        }

        /// <summary>
        /// Resolves the opponent of playerId with an OpponentQuery and takes the first entity found
        /// as the hero passed to the board-state calculator. The score therefore depends on the
        /// query yielding at least one entity.
        /// </summary>
        public virtual float ScoreGameState(IInjector simulatedInjector, int playerId)
        {
            EntityModel model = simulatedInjector.binder.GetInstance<EntityModel>();
            // The query comes from the simulation's own pool while EntityFinder is the outer one;
            // each goes back to the pool it came from.
            InstanceManager simulationInstances = simulatedInjector.binder.GetInstance<InstanceManager>();
            OpponentQuery query = simulationInstances.Acquire<OpponentQuery>(true);
            query.SourcePlayerId = playerId;

            PoolableList<Entity> entities = EntityFinder.FindEntities(query);
            int heroId = entities [0].Id;
            simulationInstances.Return(query);
            InstanceManager.Return(entities);

            return simulatedInjector.binder.GetInstance<BoardStateValueCalculator>().CalculateBoardState(model, playerId, heroId);
        }

        /// <summary>
        /// Clears the simulation's entity model, effects and history. Effects are released into the
        /// simulation's own InstanceManager, not the outer one.
        /// </summary>
        public virtual void ResetGameState(IInjector simulatedInjector)
        {
            InstanceManager instanceManager = simulatedInjector.binder.GetInstance<InstanceManager>();
            simulatedInjector.binder.GetInstance<EntityModel>().Reset();
            simulatedInjector.binder.GetInstance<EffectCollection>().Reset(instanceManager);
            simulatedInjector.binder.GetInstance<History>().RemoveAllRecords();
        }
    }
}
