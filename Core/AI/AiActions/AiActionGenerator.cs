/*
 * Turns the blocking effect currently on top of the effect stack into queued AI actions. Each
 * blocking effect type maps to a strategy from AiStrategyDecider, and that strategy fills
 * AiActionQueue. Main and surprise phases first try the scripted plays for the current turn, and
 * fall back to the strategy only when no scripted action was queued. A PerfTracker event wraps the
 * whole run and is ended on every exit path.
 */
using BravoNor.Core.Application;
using BravoNor.Core.Application.PerfCategories;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Performance;

namespace BravoNor.Core.AI.AiActions {
    public class AiActionGenerator {
        [Inject] public EffectCollection Effects { private get; set; }
        [Inject] public ScriptedPlayFinder ScriptedPlayFinder { private get; set; }
        [Inject] public AiActionQueue AiActionQueue { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public AiStrategyDecider AiStrategyDecider { private get; set; }
        [Inject] public PerfTracker PerfTracker { private get; set;}
        
        public virtual void EnqueueAiActions(int aiPlayerId) {
            PerfTracker.StartEvent(typeof(Application.PerfCategories.AI), typeof(AiActionGenerator), delegate { return "Generating Actions"; });
            // Only the top effect is inspected; it is not removed. An effect that matches none of
            // the branches below enqueues nothing.
            var effect = Effects.Peek();
            var playerId = effect.PlayerId;
            if (effect is ChooseTargetBlockingEffect chooseTargetEffect) {
                AiStrategyDecider.ChooseSelectTargetStrategy(playerId).EnqueueActions(playerId, chooseTargetEffect, AiActionQueue);
            } else if (effect is MainPhaseBlockingEffect) {
                // The flag passed to FindOrderedScriptedPlaysForCurrentTurn separates the two
                // phases: false here for the main phase, true for the surprise phase.
                var scriptedPlaysForTurn = ScriptedPlayFinder.FindOrderedScriptedPlaysForCurrentTurn(false);
                if (TryPlayScriptedEvents(scriptedPlaysForTurn, playerId)) {
                    PerfTracker.EndEvent();
                    return;
                }
                AiStrategyDecider.ChooseMainPhaseStrategy(playerId).EnqueueAiActions(playerId, AiActionQueue);
            } else if (effect is SurprisePhaseBlockingEffect) {
                var scriptedPlaysForTurn = ScriptedPlayFinder.FindOrderedScriptedPlaysForCurrentTurn(true);
                if (TryPlayScriptedEvents(scriptedPlaysForTurn, playerId)) {
                    PerfTracker.EndEvent();
                    return;
                    
                }
                AiStrategyDecider.ChooseSurprisePhaseStrategy(playerId).EnqueueAiActions(playerId, AiActionQueue);
            } else if (effect is SuperblockPhaseBlockingEffect) {
                AiStrategyDecider.ChoosePlaySuperblockStrategy(playerId).EnqueueAiActions(playerId, AiActionQueue);
            } else if (effect is MulliganPhaseBlockingEffect) {
                // This is the only branch that uses the aiPlayerId argument; the others take the
                // player from the effect.
                EnqueuMulliganPhaseStrategyFor(aiPlayerId);
            }
            PerfTracker.EndEvent();
        }
        
        private void EnqueuMulliganPhaseStrategyFor(int playerId) {
            AiStrategyDecider.ChooseMulliganPhaseStrategy(playerId).EnqueueAiActions(playerId, AiActionQueue);
        }
        
        /// <summary>
        /// Returns true when it queued something, either one scripted card play or an end turn. It
        /// returns false when there are no scripted plays, or when none could be queued and
        /// ContinuePlaying is true, so the caller then falls back to a strategy.
        /// </summary>
        private bool TryPlayScriptedEvents(OrderedScriptedPlays orderedScriptedPlaysForTurn, int playerId) {
            if (orderedScriptedPlaysForTurn != null) {
                var scriptedPlay = ScriptedPlayFinder.FindNextUnexecutedScriptedPlay(orderedScriptedPlaysForTurn);
                if (scriptedPlay != null) {
                    // The scripted play is marked executed before its valid plays are checked. A
                    // play with no valid moves is still used up and will not be tried again.
                    scriptedPlay.Executed = true;
                    var validPlays = ScriptedPlayFinder.FindValidPlaysForScriptedPlay(scriptedPlay, playerId);
                    if (validPlays.Count > 0) {
                        var play = ScriptedPlayFinder.FindBestPlayForScriptedPlay(scriptedPlay, validPlays);
                        var action = InstanceManager.Acquire<AiPlayCardActionDescriptor>();
                        // The chosen play is deep-copied into a fresh pooled Play because every
                        // entry in validPlays, including the chosen one, goes back to the pool
                        // just below.
                        var playClone = InstanceManager.Acquire<Play>();
                        playClone.DeepCopyFrom(play, InstanceManager);
                        action.Play = playClone;
                        AiActionQueue.EnqueueAction(action);
                        foreach (var p in validPlays) {
                            InstanceManager.Return(p);
                        }
                        return true;
                    }
                }
                if (!orderedScriptedPlaysForTurn.ContinuePlaying) { // Once all scripted events are played, the user chose not to continue playing for the rest of the turn
                    var endTurnAction = InstanceManager.Acquire<AiEndTurnActionDescriptor>();
                    endTurnAction.PlayerId = playerId;
                    AiActionQueue.EnqueueAction(endTurnAction);
                    return true;
                }
            }
            return false;
        }
    }
}
