/*
 * Drives scripted turns by locating the scripted plays for the current turn and phase, picking the
 * next one not yet executed, and matching it to a legal game play. Callers chain the methods:
 * FindOrderedScriptedPlaysForCurrentTurn, then FindNextUnexecutedScriptedPlay, then
 * FindValidPlaysForScriptedPlay, and finally FindBestPlayForScriptedPlay. Plays are pooled
 * objects: those that do not match are returned to the instance manager here, and the matching
 * ones pass to the caller. A null result from any step means there is nothing to do.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Queries;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems.Utilities {
    public class ScriptedPlayFinder {
        [Inject]
        public EntityModel EntityModel { private get; set; }
        [Inject]
        public InstanceManager InstanceManager { private get; set; }
        [Inject]
        public EntityFinder EntityFinder { private get; set; }
        [Inject]
        public TurnCountGetter TurnCountGetter { private get; set; }
        [Inject]
        public GameStateUtils GameStateUtils { private get; set; }
        [Inject]
        public PlayableLocationEntityFinder PlayableLocationEntityFinder { private get; set; }

        public virtual OrderedScriptedPlays FindOrderedScriptedPlaysForCurrentTurn(bool isSurprisePhase) {
            // The query is pooled and is returned right after the search, before the results are
            // iterated.
            var query = HasComponentQuery.GetInstance<OrderedScriptedPlays>(InstanceManager);
            var foundOrderedScriptedPlaysEntities = EntityFinder.FindEntities(query);
            InstanceManager.Return(query);
            int currentTurnNumber = TurnCountGetter.GetTurnCount();
            foreach(var entity in foundOrderedScriptedPlaysEntities) {
                var orderedScriptedPlays = entity.GetComponent<OrderedScriptedPlays>();
                // Both the turn number and the surprise-phase flag must match; the first entity
                // satisfying both wins.
                if(orderedScriptedPlays.TurnNumber == currentTurnNumber && orderedScriptedPlays.PlayDuringSurprise == isSurprisePhase) {
                    return orderedScriptedPlays;
                }
            }
            return null;
        }

        public virtual ScriptedPlay FindNextUnexecutedScriptedPlay(OrderedScriptedPlays orderedScriptedPlays) {
            // Scripted plays run in list order, so the first one still marked unexecuted is the
            // next to perform.
            foreach(var scriptedPlayEntityId in orderedScriptedPlays.ScriptedPlayEntities) {
                var scriptedPlay = EntityModel.GetComponentByEntityId<ScriptedPlay>(scriptedPlayEntityId);
                if(!scriptedPlay.Executed) {
                    return scriptedPlay;
                }
            }
            return null;
        }

        public virtual List<Play> FindValidPlaysForScriptedPlay(ScriptedPlay scriptedPlay, int playerId) {
            var validPlays = GameStateUtils.GetValidPlays(playerId);
            var validPlaysForScriptedPlay = new List<Play>();
            // Iterating backwards keeps RemoveAt from shifting unvisited items; the result
            // therefore comes out in reverse order: plays P0 (GUID 7), P1 (GUID 3), P2 (GUID 7)
            // with GUID 7 yield P2, P0.
            for(int i = validPlays.Count - 1; i >= 0; --i) {
                var validPlay = validPlays[i];
                var validPlayCard = EntityModel.GetComponentByEntityId<Card>(validPlay.CardId);
                if(validPlayCard.Guid == scriptedPlay.CardGuid) {
                    validPlaysForScriptedPlay.Add(validPlay);
                    // Matching plays are removed here so that the cleanup below returns only the
                    // non-matching ones to the pool.
                    validPlays.RemoveAt(i);
                }
            }
            // Returned plays must not be used again; only plays in the result list stay live.
            foreach(var validPlay in validPlays) {
                InstanceManager.Return(validPlay);
            }
            return validPlaysForScriptedPlay;
        }

        public virtual Play FindBestPlayForScriptedPlay(ScriptedPlay scriptedPlay, List<Play> validPlays) {
            // No candidates means there is no play for this scripted step.
            if(validPlays.Count == 0) {
                return null;
            }
            var laneEntities = this.PlayableLocationEntityFinder.FindLaneEntities();
            foreach(var validPlay in validPlays) {
                var laneEntityId = GetLaneEntityId(scriptedPlay.LaneIndex, laneEntities);
                // A play wins if its targets include the lane whose combat order index equals the
                // scripted lane index.
                if(validPlay.Targets.Contains(laneEntityId)) {
                    return validPlay;
                }
            }
            // With no lane match, the first candidate is used, which is the last match in
            // GameStateUtils' original order because of the reversed collection.
            return validPlays[0];
        }

        /// <summary>
        /// Returns -1 when no lane has the given combat order index, in which case the lane check
        /// above can match no play target.
        /// </summary>
        private int GetLaneEntityId(int combatOrderIndex, IEnumerable<Entity> lanes) {
            foreach(var lane in lanes) {
                if(lane.GetComponent<Lane>().CombatOrderIndex == combatOrderIndex) {
                    return lane.Id;
                }
            }
            return -1;
        }
    }
}
