/*
 * Moves a simulated game forward one step per update until a set number of turns has ended, then
 * clears the simulation overrides and finishes. Each update gets the player's simulation injector
 * from AiContext and looks at the head of its EffectCollection. While a PlayerBehaviorRunner play
 * is in progress, updates only pump that runner. The state machine configures the strategy decider
 * for recursion, resolves pending ChooseTargetBlockingEffect heads, plays until NumTurnsToFinish
 * turns have been counted, and then resets.
 */
namespace BravoNor.Core.AI.AiActions
{
    using BravoNor.Core.Services;
    using BravoNor.Engine;
    using BravoNor.Engine.Effects;

    public class AiRunSimulationActionExecutor : AiActionExecutor<AiRunSimulationActionDescriptor>
    {
        [Inject]
        public AiContext AiContext { private get; set; }

        [Inject]
        public SimulatedGameRunner SimulatedGameRunner { private get ; set; }
        
        private PumpSimulationState State;
        private bool SimulationAiRunning;
        /// <summary>
        /// Counts the updates that found a lose or end-of-turn effect on top, and compares against
        /// NumTurnsToFinish.
        /// </summary>
        private int TurnsFinished;
        
        protected override void OnUpdate()
        {
            var simulationInjector = AiContext.GetOrCreateSimulationInjector(AiActionDescriptor.PlayerId);
            var effects = simulationInjector.binder.GetInstance<EffectCollection>();
            // While the runner is playing, nothing else happens. Once UpdatePlay reports done the
            // flag clears, and the next update re-enters the same state to check the effect head
            // again.
            if (SimulationAiRunning)
            {
                var playerActionRunner = simulationInjector.binder.GetInstance<PlayerBehaviorRunner>();
                var done = playerActionRunner.UpdatePlay();
                SimulationAiRunning = !done;
                return;
            }

            switch (State)
            {
                case PumpSimulationState.Start:
                    // The simulation's move counter is reset before each run.
                    simulationInjector.binder.GetInstance<AiContext>().MovesMadeSoFar = 0;
                    SimulatedGameRunner.ConfigureSimulationStrategyDeciderForRecursion(simulationInjector, AiActionDescriptor.PlayerId, AiActionDescriptor.SimulateAndScoreMainPhase, AiActionDescriptor.SimulateAndScoreSurprisePhase, AiActionDescriptor.SimulateAndScoreSelectTargets);
                    State = PumpSimulationState.SimulateThroughChooseTargetBlockingEffects;
                    break;
                case PumpSimulationState.SimulateThroughChooseTargetBlockingEffects:
                    // Each time a target-choice effect is on top, the player runner is started;
                    // when it finishes this state is checked again. Consecutive target choices are
                    // therefore all resolved before turns are counted.
                    if (effects.Peek() is ChooseTargetBlockingEffect)
                    {
                        simulationInjector.binder.GetInstance<PlayerBehaviorRunner>().StartPlay(AiActionDescriptor.PlayerId);
                        SimulationAiRunning = true;
                    }
                    else
                    {
                        State = PumpSimulationState.SimulateThroughTurns;
                    }
                    break;
                case PumpSimulationState.SimulateThroughTurns:
                    // With NumTurnsToFinish of 0, the first update here goes straight to Reset
                    // without playing anything.
                    if (TurnsFinished >= AiActionDescriptor.NumTurnsToFinish)
                    {
                        State = PumpSimulationState.Reset;
                    }
                    else
                    {
                        var current = effects.Peek();
                        // A LoseEffect or EndOfTurnBlockingEffect on top counts as one finished
                        // turn and starts no play. For example, with NumTurnsToFinish 2, two
                        // updates that see such a head reach the limit.
                        if (current is LoseEffect || current is EndOfTurnBlockingEffect)
                        {
                            TurnsFinished++;
                        }
                        else
                        {
                            simulationInjector.binder.GetInstance<PlayerBehaviorRunner>().StartPlay(AiActionDescriptor.PlayerId);
                            SimulationAiRunning = true;
                        }
                    }
                    break;
                case PumpSimulationState.Reset:
                    // The overrides set in Start are removed before the action reports done.
                    SimulatedGameRunner.ClearSimulationStrategyDeciderOverrides(simulationInjector);
                    Done = true;
                    break;
            }
        }

        /// <summary>
        /// Restores the starting state so a pooled executor runs a new simulation from Start with
        /// zero turns counted.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            base.HandleReturnToPool(instanceManager);
            SimulationAiRunning = false;
            State = PumpSimulationState.Start;
            TurnsFinished = 0;
        }
        
        private enum PumpSimulationState
        {
            Start,
            SimulateThroughChooseTargetBlockingEffects,
            SimulateThroughTurns,
            Reset,
        }
    }
}
