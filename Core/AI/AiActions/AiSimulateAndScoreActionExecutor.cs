/*
 * Produces a score for one candidate action by applying it to a copy of the game, playing the copy
 * forward and scoring the result. The first update acquires two child descriptors and executors:
 * one that copies state and runs the candidate, and one that runs the simulation with the phase
 * flags and turn count. Later updates pump the first child to completion, then the second. A final
 * update scores the simulation for the player and resets its game state. Score stays 0 until that
 * last step.
 */
namespace BravoNor.Core.AI.AiActions
{
    using BravoNor.Core.Application.PerfCategories;
    using BravoNor.Core.Services;
    using BravoNor.Engine;
    using BravoNor.Engine.Performance;

    public class AiSimulateAndScoreActionExecutor : AiActionExecutor<AiSimulateAndScoreActionDescriptor>
    {
        [Inject]
        public AiContext AiContext { private get ; set; }
        
        [Inject]
        public SimulatedGameRunner SimulatedGameRunner { private get ; set; }
        
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        
        [Inject]
        public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }
        
        [Inject]
        public PerfTracker PerfTracker { private get; set; }
        
        /// <summary>
        /// Read by the caller through GetScore once IsDone is true.
        /// </summary>
        private float Score;

        private SimulateAndScoreState State;
    
        private AiSimulateActionDescriptor AiSimulateActionDescriptor;
        
        private AiSimulateActionExecutor AiSimulateActionExecutor;
        
        private AiRunSimulationActionDescriptor AiRunSimulationActionDescriptor;
        
        private AiRunSimulationActionExecutor AiRunSimulationActionExecutor;

        public virtual float GetScore()
        {
            return Score;
        }

        /// <summary>
        /// Both classes serve only as key types for perf events.
        /// </summary>
        private class ScoreGameStateStep { }
        private class ResetGameStateStep { }
        
        protected override void OnUpdate()
        {
            switch (State)
            {
                case SimulateAndScoreState.CreateExecutor:
                    AiSimulateActionDescriptor = InstanceManager.Acquire<AiSimulateActionDescriptor>();
                    AiSimulateActionDescriptor.SimulatedActionDescriptor = AiActionDescriptor.SimulatedActionDescriptor;
                    AiSimulateActionDescriptor.PlayerId = AiActionDescriptor.PlayerId;
                    AiSimulateActionExecutor = (AiSimulateActionExecutor) AiActionExecutorFactory.CreateExecutorForDescriptor(AiSimulateActionDescriptor);
                    // This perf event is closed once the simulate child reports done.
                    PerfTracker.StartEvent(typeof(AI), AiSimulateActionDescriptor.GetType(), () => AiSimulateActionDescriptor.ToDebugString());
                    
                    AiRunSimulationActionDescriptor = InstanceManager.Acquire<AiRunSimulationActionDescriptor>();
                    AiRunSimulationActionDescriptor.PlayerId = AiActionDescriptor.PlayerId;
                    AiRunSimulationActionDescriptor.SimulateAndScoreMainPhase = AiActionDescriptor.SimulateAndScoreMainPhase;
                    // The descriptor's Targeting flag maps onto the run descriptor's SelectTargets
                    // field.
                    AiRunSimulationActionDescriptor.SimulateAndScoreSelectTargets = AiActionDescriptor.SimulateAndScoreTargeting;
                    AiRunSimulationActionDescriptor.SimulateAndScoreSurprisePhase = AiActionDescriptor.SimulateAndScoreSurprisePhase;
                    AiRunSimulationActionDescriptor.NumTurnsToFinish = AiActionDescriptor.NumTurnsToFinish;
                    // Both children are built up front, but the run child is not pumped until the
                    // candidate action has finished.
                    AiRunSimulationActionExecutor = (AiRunSimulationActionExecutor) AiActionExecutorFactory.CreateExecutorForDescriptor(AiRunSimulationActionDescriptor);
                    State = SimulateAndScoreState.SimulateAction;
                    break;
                case SimulateAndScoreState.SimulateAction:
                    AiSimulateActionExecutor.UpdateAction();
                    if (AiSimulateActionExecutor.IsDone())
                    {
                        // Playing forward therefore starts from the state the candidate action
                        // left behind.
                        State = SimulateAndScoreState.SimulateToStableState;
                        PerfTracker.EndEvent();
                        PerfTracker.StartEvent(typeof(AI), AiRunSimulationActionDescriptor.GetType(), () => AiRunSimulationActionDescriptor.ToDebugString());
                    }
                    break;
                case SimulateAndScoreState.SimulateToStableState:
                    AiRunSimulationActionExecutor.UpdateAction();
                    if (AiRunSimulationActionExecutor.IsDone())
                    {
                        State = SimulateAndScoreState.ScoreGameState;
                        PerfTracker.EndEvent();
                    }
                    break;
                case SimulateAndScoreState.ScoreGameState:
                    PerfTracker.StartEvent(typeof(AI), typeof(ScoreGameStateStep), () => "Score Game State");
                    var simulationInjector = AiContext.GetOrCreateSimulationInjector(AiActionDescriptor.PlayerId);
                    // Scoring must come before the reset below, or the reset state would be
                    // scored.
                    Score = SimulatedGameRunner.ScoreGameState(simulationInjector, AiActionDescriptor.PlayerId);
                    PerfTracker.EndEvent();
                    PerfTracker.StartEvent(typeof(AI), typeof(ResetGameStateStep), () => "Reset Game State");
                    // The reset leaves the player's simulation injector ready for the next
                    // candidate to copy into.
                    SimulatedGameRunner.ResetGameState(simulationInjector);
                    PerfTracker.EndEvent();
                    Done = true;
                    break;
            }
        }

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            // The children go back to the pool passed in. The null checks cover an executor
            // returned before its first update created them.
            base.HandleReturnToPool(instanceManager);
            
            if (AiSimulateActionDescriptor != null)
            {
                instanceManager.Return(AiSimulateActionDescriptor);
                AiSimulateActionDescriptor = null;
            }

            if (AiSimulateActionExecutor != null)
            {
                instanceManager.Return(AiSimulateActionExecutor);
                AiSimulateActionExecutor = null;
            }

            if (AiRunSimulationActionDescriptor != null)
            {
                instanceManager.Return(AiRunSimulationActionDescriptor);
                AiRunSimulationActionDescriptor = null;
            }
			
            if (AiRunSimulationActionExecutor != null)
            {
                instanceManager.Return(AiRunSimulationActionExecutor);
                AiRunSimulationActionExecutor = null;
            }
            
            Score = 0;
            // The state goes back to CreateExecutor so the next use acquires fresh children.
            State = SimulateAndScoreState.CreateExecutor;
        }

        private enum SimulateAndScoreState
        {
            CreateExecutor,
            SimulateAction,
            SimulateToStableState,
            ScoreGameState,
        }
    }
}
