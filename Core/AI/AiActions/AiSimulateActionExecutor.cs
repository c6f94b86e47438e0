/*
 * Runs a wrapped action inside the player's simulation injector rather than the live game. Over
 * its first two updates it creates the wrapped executor with the simulation's own factory, then
 * copies the current game state into the simulation. After that it pumps the wrapped executor
 * until done, timing the copy and the action as separate perf events.
 */
namespace BravoNor.Core.AI.AiActions
{
    using BravoNor.Core.Application.PerfCategories;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Performance;

    public class AiSimulateActionExecutor : AiActionExecutor<AiSimulateActionDescriptor>
    {
        [Inject]
        public AiContext AiContext { private get ; set; }
        
        [Inject]
        public PerfTracker PerfTracker { private get; set; }
        
        [Inject]
        public GameStateCopier GameStateCopier { private get; set; }

        private SimulateState State;

        private AiActionExecutor ActionExecutor;
        
        /// <summary>
        /// Used only as the key type for the copy perf event.
        /// </summary>
        private class CopyGameStateStep {}
        
        protected override void OnUpdate()
        {
            var simulationInjector = AiContext.GetOrCreateSimulationInjector(AiActionDescriptor.PlayerId);

            switch (State)
            {
                case SimulateState.CreateActionExecutor:
                    // The factory comes from the simulation injector, so the wrapped executor is
                    // created there rather than from this executor's own injector.
                    var executorFactory = simulationInjector.binder.GetInstance<AiActionExecutorFactory>();
                    ActionExecutor = executorFactory.CreateExecutorForDescriptor(AiActionDescriptor.SimulatedActionDescriptor);
                    State = SimulateState.CopyGameState;
                    break;
                case SimulateState.CopyGameState:
                    PerfTracker.StartEvent(typeof(AI), typeof (CopyGameStateStep), () => "Copy Game State");
                    // The copy comes after the executor is created and before its first update, so
                    // the action runs on fresh state.
                    GameStateCopier.CopyGameStateTo(simulationInjector);
                    PerfTracker.EndEvent();
                    State = SimulateState.Simulate;
                    // This event is closed once the wrapped executor reports done.
                    PerfTracker.StartEvent(typeof(AI), AiActionDescriptor.SimulatedActionDescriptor.GetType(), () => AiActionDescriptor.SimulatedActionDescriptor.ToDebugString());
                    break;
                case SimulateState.Simulate:
                    ActionExecutor.UpdateAction();
                    if (ActionExecutor.IsDone())
                    {
                        Done = true;
                        State = SimulateState.Done;
                        PerfTracker.EndEvent();
                    }
                    break;
            }
        }

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            // The wrapped executor came from the simulation's factory, so it goes back to the
            // simulation's InstanceManager, not the one passed in.
            if (ActionExecutor != null)
            {
                var simulationInjector = AiContext.GetOrCreateSimulationInjector(AiActionDescriptor.PlayerId);
                simulationInjector.binder.GetInstance<InstanceManager>().Return(ActionExecutor);
            }

            ActionExecutor = null;
            
            base.HandleReturnToPool(instanceManager);
            State = SimulateState.CreateActionExecutor;
        }
        
        private enum SimulateState
        {
            CreateActionExecutor,
            CopyGameState,
            Simulate,
            Done,
        }
    }
}
