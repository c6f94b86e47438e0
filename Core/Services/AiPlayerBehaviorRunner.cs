using System.Diagnostics;
using BravoNor.Core.AI;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Engine;

namespace BravoNor.Core.Services
{
    /// <summary>
    /// Drives one AI decision. StartPlay turns the blocking effect on top of the queue into AI
    /// actions; each UpdatePlay advances the current action by one step and returns true once
    /// every queued action has finished. A caller repeats StartPlay/UpdatePlay while the AI
    /// still holds the turn.
    /// </summary>
    public class AiPlayerBehaviorRunner : PlayerBehaviorRunner
    {
        [Inject]
        public AiActionGenerator AiActionGenerator { private get; set; }

        [Inject]
        public AiActionQueue AiActionQueue { private get; set; }

        [Inject]
        public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public AiContext AiContext { private get; set; }

        [Inject]
        public AiConfigurationFactory AiConfigurationFactory { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        private AiActionDescriptor CurrentDescriptor;
        private AiActionExecutor CurrentExecutor;
        private readonly Stopwatch DecisionTimer = new Stopwatch();
        private float SecondsBeforeAborting;

        /// <summary>
        /// Starts a fresh decision: no best action left over from an earlier one, no abort, and
        /// the time budget of the player's configuration (0 or less means no limit).
        /// </summary>
        public virtual void StartPlay(int playerId)
        {
            AiContext.BestAvailableAction = null;
            AiContext.AbortCurrentAction = false;
            AiConfiguration configuration = AiConfigurationFactory.GetAiConfigurationForFaction(FactionUtils.GetFactionType(EntityModel, playerId));
            SecondsBeforeAborting = configuration == null ? 0f : configuration.GetSecondsBeforeAbortingCalculation();
            DecisionTimer.Restart();
            AiActionGenerator.EnqueueAiActions(playerId);
        }

        public virtual bool UpdatePlay()
        {
            if (CurrentExecutor == null)
            {
                if (!AiActionQueue.HasAction())
                {
                    return true;
                }
                CurrentDescriptor = AiActionQueue.DeqeueueAction();
                CurrentExecutor = AiActionExecutorFactory.CreateExecutorForDescriptor(CurrentDescriptor);
            }

            if (SecondsBeforeAborting > 0f && DecisionTimer.Elapsed.TotalSeconds >= SecondsBeforeAborting)
            {
                AiContext.AbortCurrentAction = true;
            }

            CurrentExecutor.UpdateAction();
            if (!CurrentExecutor.IsDone())
            {
                return false;
            }

            InstanceManager.Return(CurrentExecutor);
            InstanceManager.Return(CurrentDescriptor);
            CurrentExecutor = null;
            CurrentDescriptor = null;
            return !AiActionQueue.HasAction();
        }
    }
}
