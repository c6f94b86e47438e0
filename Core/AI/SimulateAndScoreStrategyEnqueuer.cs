/*
 * Builds the queued actions for a scored decision. It reads the player's faction configuration and
 * AiContext's simulation depth and move count. Three cases queue a single move: a negative maximum
 * scoring depth hands off to random play, reaching the look-ahead limit inside a simulation queues
 * an end action, and a player with no valid plays ends. Otherwise the valid plays are filtered,
 * each is wrapped in a play descriptor, the end action is added as one more candidate, and the set
 * goes into a scoring descriptor. That descriptor is followed by an action that executes whichever
 * candidate scored best.
 */
using System.Collections.Generic;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulateAndScoreStrategyEnqueuer
    {
        [Inject]
        public GameStateUtils GameStateUtils { private get; set; }
        
        [Inject]
        public AiContext AiContext { private get; set; }
        
        [Inject]
        public AiConfigurationFactory AiConfigurationFactory { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public RandomStrategyEnqueuer RandomStrategyEnqueuer { private get; set; }

        public virtual void EnqueueAiActions<EndActionDescriptorType, PlayActionDescriptorType> (int playerId, AiActionQueue queue)
            where EndActionDescriptorType : AiActionDescriptor, EndTurnActionDescriptor
            where PlayActionDescriptorType : AiActionDescriptor, PlayCardActionDescriptor
        {
            FactionType faction = FactionUtils.GetFactionType(EntityModel, playerId);
            AiConfiguration configuration = AiConfigurationFactory.GetAiConfigurationForFaction(faction);
            // A negative maximum depth turns scoring off completely for this faction, so the
            // random enqueuer picks the move instead.
            if (configuration.GetMaxSimulationDepthForScoredPlays() < 0)
            {
                RandomStrategyEnqueuer.EnqueueAiActions<EndActionDescriptorType, PlayActionDescriptorType> (playerId, queue);
                return;
            }
            // This limit applies only inside simulations (depth above 0), so the top-level
            // decision is never cut short by the move count.
            if (AiContext.GetSimulationDepth() > 0 && AiContext.MovesMadeSoFar >= configuration.GetMaxPlaysToLookAhead())
            {
                
                EndActionDescriptorType endTurn = InstanceManager.Acquire<EndActionDescriptorType>(true);
                endTurn.PlayerId = playerId; 
                queue.EnqueueAction(endTurn);
                return;
            }
            PoolableList<Play> plays = GameStateUtils.GetValidPlays(playerId);

            if (plays.Count == 0)
            {
                EndActionDescriptorType endTurn = InstanceManager.Acquire<EndActionDescriptorType>(true);
                endTurn.PlayerId = playerId;
                queue.EnqueueAction(endTurn);
            }
            else 
            {
                AiScoreActionsAndStoreBestInContextDescriptor scorePlays = InstanceManager.Acquire<AiScoreActionsAndStoreBestInContextDescriptor>(true);
                // Deeper levels inherit these flags. For example, with a maximum play-scoring
                // depth of 2, plays are scored at depths 0 and 1 and not at 2, and surprise-phase
                // scoring follows the same flag.
                bool doPlayScoring = AiContext.GetSimulationDepth() < configuration.GetMaxSimulationDepthForScoredPlays();
                bool doTargetScoring = AiContext.GetSimulationDepth() < configuration.GetMaxSimulationDepthForScoredTargeting();
                scorePlays.PlayerId = playerId;
                scorePlays.SimulateAndScoreMainPhase = doPlayScoring;
                scorePlays.SimulateAndScoreSurprisePhase = doPlayScoring;
                scorePlays.SimulateAndScoreTargeting = doTargetScoring;
                scorePlays.NumTurnsToFinish = configuration.GetNumberOfTurnsToFinishBeforeScoringPlays();

                // Filtering runs before the descriptors are built, so removed plays are never
                // simulated. The removed Play objects go back to the pool inside these helpers.
                RemoveUnwantedPlays(plays);
                RemoveRedundantPlays(plays);

                foreach (Play play in plays)
                {
                    PlayActionDescriptorType playCard = InstanceManager.Acquire<PlayActionDescriptorType>(true);
                    // The Play is handed to the descriptor without copying, so only the list
                    // itself is returned at the end and not its elements.
                    playCard.Play = play;

                    scorePlays.ActionsToSimulate.Add(playCard);
                }

                // The end action is always added last, so ending the turn is scored as a candidate
                // even when plays exist.
                EndActionDescriptorType endTurn = InstanceManager.Acquire<EndActionDescriptorType>(true);
                endTurn.PlayerId = playerId;
                scorePlays.ActionsToSimulate.Add(endTurn);

                // Only the top-level decision is wrapped in the two-phase descriptor. Nested
                // simulations queue the plain scoring descriptor.
                if (AiContext.GetSimulationDepth() == 0)
                {
                    AiTwoPhaseSimulateAndScoreActionDescriptor twoPhaseScoring = InstanceManager.Acquire<AiTwoPhaseSimulateAndScoreActionDescriptor>(true);
                    twoPhaseScoring.BaseDescriptor = scorePlays;
                    queue.EnqueueAction(twoPhaseScoring);
                }
                else
                {
                    queue.EnqueueAction(scorePlays);   
                }

                // The default is the first candidate, which is a play when any survived filtering
                // and otherwise the end action.
                AiContext.DefaultAction = scorePlays.ActionsToSimulate [0];
                queue.EnqueueAction(InstanceManager.Acquire<AiExecuteBestScoredActionDescriptor>(true));
            }

            InstanceManager.Return(plays);
        }

        /// <summary>
        /// Drops one play from each pair that uses the same card entity and the same set of targets
        /// (same count, with every target of one found in the other). Which one goes depends on the
        /// card: the wanted order is 0 when the card has a CreateInFront component and 1 otherwise.
        /// If the earlier play's OrderInTargetLocation equals that value the later one is dropped,
        /// otherwise the earlier one is. For example, for a CreateInFront card with plays at order
        /// 0 and order 1, the order-1 play is dropped. The set collects indices so a play matched
        /// by several pairs is removed only once.
        /// </summary>
        void RemoveUnwantedPlays(List<Play> plays)
        {
            HashSet<int> indicesToRemove = new HashSet<int>();
            for (int i = 0; i < plays.Count; i++)
            {
                Play play = plays[i];
                for (int j = i + 1; j < plays.Count; j++)
                {
                    Play comparePlay = plays[j];
                    bool cardsAreSame = comparePlay.CardId == play.CardId;
                    bool playsAreSame = play.Targets.Count == comparePlay.Targets.Count && play.Targets.TrueForAll(
                        targetId => comparePlay.Targets.Contains(targetId)
                    );
                   
                    bool shouldSkipPlay = cardsAreSame && playsAreSame;
                    if (shouldSkipPlay)
                    {
                        int sourceIdOrder = EntityModel.GetComponentByEntityId<CreateInFront>(play.CardId) != null ? 0 : 1;
                        indicesToRemove.Add(play.OrderInTargetLocation == sourceIdOrder ? j : i);
                    }
                }
            }
            // Removal runs from the back so earlier indices stay valid. The removed plays are
            // returned to the pool.
            for (int i = plays.Count - 1; i >= 0; i--)
            {
                if (indicesToRemove.Contains(i))
                {
                    InstanceManager.Return(plays[i]);
                    plays.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes later plays that duplicate an earlier one by card Guid and location, so two card
        /// entities sharing a Guid and aimed at the same targets and order are simulated once. The
        /// earlier play in the list is the one kept.
        /// </summary>
        void RemoveRedundantPlays(List<Play> plays)
        {
            for (int i = 0; i < plays.Count; i++)
            {
                Play play = plays[i];
                int cardGuid = EntityModel.GetComponentByEntityId<Card>(play.CardId).Guid;
                // The inner loop runs from the end down towards i, so RemoveAt(j) only shifts
                // entries that have already been checked.
                for (int j = plays.Count - 1; j > i; j--)
                {
                    Play comparePlay = plays[j];
                    int compareCardGuid = EntityModel.GetComponentByEntityId<Card>(comparePlay.CardId).Guid;
                    bool isSameCard = cardGuid == compareCardGuid;
                    bool isSameLocation = CompareLocations (play, comparePlay);
                    if (isSameCard && isSameLocation)
                    {
                        InstanceManager.Return(comparePlay);
                        plays.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Two plays share a location when their target counts and OrderInTargetLocation match and
        /// every target of the first appears in the second.
        /// </summary>
        bool CompareLocations (Play play, Play comparePlay)
        {
            return play.Targets.Count == comparePlay.Targets.Count
                && play.OrderInTargetLocation == comparePlay.OrderInTargetLocation
                && play.Targets.TrueForAll(
                    targetId => comparePlay.Targets.Contains(targetId)
                );
        }
    }
}
