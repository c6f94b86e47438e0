/*
 * Decides whether a surprise-phase card is actually played or the turn is ended instead, then runs
 * that choice through a sub-executor. The first update only chooses and creates the sub-executor,
 * then returns. Later updates drive the sub-executor, finishing in the same update it reports done
 * and closing the perf event opened at creation. The play path works on a deep copy of the
 * descriptor's Play. That copy is owned here and returned with the executor, because
 * AiPlayCardActionDescriptor only clears its reference.
 */
using BravoNor.Core.Application;
using BravoNor.Core.Application.PerfCategories;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Performance;

namespace BravoNor.Core.AI.AiActions {
    public class AiPlayOrSaveSurpriseCardActionExecutor : AiActionExecutor<AiPlayOrSaveSurpriseCardActionDescriptor> {
        [Inject] public AiActionExecutorFactory AiActionExecutorFactory { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public GameStateUtils GameStateUtils { private get; set; }
        [Inject] public CardTypeUtils CardTypeUtils { private get; set; }
        [Inject] public AiContext AiContext { private get; set; }
        [Inject] public PerfTracker PerfTracker { private get; set; }
        private AiActionExecutor SubAction;
        private Play CreatedPlay;
        
        protected override void OnUpdate() {
            if (SubAction == null) {
                // The end-turn sub-action uses the player taken from the descriptor's Play.
                if (ShouldSkipMainPhase()) {
                    var endTurnAction = InstanceManager.Acquire<AiEndTurnActionDescriptor>();
                    endTurnAction.PlayerId = AiActionDescriptor.Play.PlayerId;
                    SubAction = AiActionExecutorFactory.CreateExecutorForDescriptor(endTurnAction);
                    PerfTracker.StartEvent(typeof(Application.PerfCategories.AI), endTurnAction.GetType(), endTurnAction.ToDebugString);
                } else {
                    var playAction = InstanceManager.Acquire<AiPlayCardActionDescriptor>();
                    CreatedPlay = InstanceManager.Acquire<Play>();
                    // The copy is taken so the sub-action's Play can be returned here
                    // independently of the Play the descriptor holds.
                    CreatedPlay.DeepCopyFrom(AiActionDescriptor.Play, InstanceManager);
                    playAction.Play = CreatedPlay;
                    SubAction = AiActionExecutorFactory.CreateExecutorForDescriptor(playAction);
                    PerfTracker.StartEvent(typeof(Application.PerfCategories.AI), playAction.GetType(), playAction.ToDebugString);
                }
                return;
            }
            // Done is checked right after UpdateAction, so completion is seen in the same update
            // that finishes the sub-action.
            if (!Done) {
                SubAction.UpdateAction();
                if (SubAction.IsDone()) {
                    Done = true;
                    PerfTracker.EndEvent();
                }
            }
        }

        /// <summary>
        /// Returns true only when all three conditions hold: simulation depth is zero, the card's
        /// faction is not Neutral, and no playable fighter card exists. For example, depth 0 with a
        /// non-neutral card and a hand containing no fighter cards ends the turn. Any simulation
        /// depth above 0 always plays the card.
        /// </summary>
        private bool ShouldSkipMainPhase() {
            if (AiContext.GetSimulationDepth() > 0) {
                return false;
            }
            if (CardTypeUtils.GetFactionType(AiActionDescriptor.Play.CardId) == FactionType.Neutral) {
                return false;
            }
            if (HasFightersToPlay()) {
                return false;
            }
            return true;
        }
        
        private bool HasFightersToPlay() {                    
            var playableCards = GameStateUtils.GetPlayableCards(AiActionDescriptor.Play.PlayerId);
            // The pooled list is returned on both exits.
            foreach(var playableCardId in playableCards) {
                if (CardTypeUtils.IsFighterCard(playableCardId)) {
                    InstanceManager.Return(playableCards);
                    return true;
                }
            }
            InstanceManager.Return(playableCards);
            return false;
        }
        
        /// <summary>
        /// The sub-executor and the copied Play are both owned by this executor, so both go back to
        /// the pool with it.
        /// </summary>
        public override void HandleReturnToPool(InstanceManager instanceManager) {
            base.HandleReturnToPool(instanceManager);
            ReturnActionToPool(instanceManager);
            if (CreatedPlay != null) {
                instanceManager.Return(CreatedPlay);
                CreatedPlay = null;
            }
        }

        private void ReturnActionToPool(InstanceManager instanceManager) {
            instanceManager.Return(SubAction);
            SubAction = null;
        }
    }
}
