using System.Collections.Generic;
using BravoNor.Core.AI.AiActions;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Per-injector AI state: the decision being made (best scored and fallback action, moves made,
    /// abort flag) and the simulation injectors this game spawns, one per simulating player.
    /// The game it belongs to is at depth 0; each simulation it spawns is one level deeper.
    /// </summary>
    public class AiContext
    {
        [Inject]
        public IInjector Injector { private get; set; }

        public AiActionDescriptor BestAvailableAction;

        public AiActionDescriptor DefaultAction;

        public int MovesMadeSoFar;

        /// <summary>
        /// Set by the behaviour runner when the decision has used up its time budget.
        /// </summary>
        public bool AbortCurrentAction;

        private int SimulationDepth;

        private int SimulatingPlayerId = -1;

        private readonly Dictionary<int, IInjector> SimulationInjectors = new Dictionary<int, IInjector>();

        public virtual int GetSimulationDepth()
        {
            return SimulationDepth;
        }

        /// <summary>
        /// The player whose simulations this injector runs; -1 in the game itself.
        /// </summary>
        public virtual int GetSimulatingPlayerId()
        {
            return SimulatingPlayerId;
        }

        /// <summary>
        /// The injector is built once per player and reused; callers copy the game state into it
        /// before each simulation. It needs RngProvider (and what AiBinder copies from this
        /// injector) to be bound here.
        /// </summary>
        public virtual IInjector GetOrCreateSimulationInjector(int playerId)
        {
            IInjector simulationInjector;
            if (!SimulationInjectors.TryGetValue(playerId, out simulationInjector))
            {
                simulationInjector = SimulatedGameSpawner.CreateSimulation(Injector, Injector.binder.GetInstance<RngProvider>());
                AiContext simulationContext = simulationInjector.binder.GetInstance<AiContext>();
                simulationContext.SimulationDepth = SimulationDepth + 1;
                simulationContext.SimulatingPlayerId = playerId;
                SimulationInjectors[playerId] = simulationInjector;
            }
            return simulationInjector;
        }
    }
}
