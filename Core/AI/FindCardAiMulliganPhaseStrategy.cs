/*
 * Turns the mulligan decision into queued actions: FindCardsToMulligan scores the opening cards
 * from MulliganCardFinder with MulliganValueCalculator, checks the total against the keep
 * threshold and returns the weak cards. EnqueueAiActions then queues one mulligan action per
 * returned card, each wrapping a Play of type Mulligan, followed by one end-mulligan action.
 */
using System.Collections.Generic;
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Keeps an opening hand whose mulligan value reaches the threshold. Otherwise it finds the
    /// cards worth less than their share of the threshold (threshold / number of cards) and
    /// mulligans those. It always ends the mulligan afterwards.
    /// </summary>
    public class FindCardAiMulliganPhaseStrategy : AiMulliganPhaseStrategy
    {
        [Inject]
        public MulliganCardFinder MulliganCardFinder { private get; set; }

        [Inject]
        public MulliganValueCalculator MulliganValueCalculator { private get; set; }

        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            foreach (int cardId in FindCardsToMulligan(playerId))
            {
                AiMulliganCardActionDescriptor mulligan = InstanceManager.Acquire<AiMulliganCardActionDescriptor>(true);
                Play play = InstanceManager.Acquire<Play>();
                play.Type = PlayType.Mulligan;
                play.PlayerId = playerId;
                play.CardId = cardId;
                mulligan.MulliganData = play;
                queue.EnqueueAction(mulligan);
            }

            // Queued after all mulligan-card actions, so the cards go back before the mulligan
            // closes; it is queued even when no card is returned.
            AiEndMulliganActionDescriptor endMulligan = InstanceManager.Acquire<AiEndMulliganActionDescriptor>(true);
            endMulligan.PlayerId = playerId;
            queue.EnqueueAction(endMulligan);
        }

        private List<int> FindCardsToMulligan(int playerId)
        {
            List<int> cardIds = MulliganCardFinder.FindMulliganCards(playerId);
            List<int> toMulligan = new List<int>();
            // With no cards found nothing is mulliganed, and the threshold is never divided by
            // zero below.
            if (cardIds.Count == 0)
            {
                return toMulligan;
            }

            float threshold = ScoringValues.GetMulliganThresholdForKeepingHand();
            // Scores are kept by index beside cardIds, so the second pass compares each card with
            // its own score without scoring again.
            List<float> values = new List<float>();
            float handValue = 0f;
            foreach (int cardId in cardIds)
            {
                float value = MulliganValueCalculator.GetMulliganValue(EntityModel.GetEntityById(cardId));
                values.Add(value);
                handValue += value;
            }
            // A total exactly equal to the threshold also keeps the whole hand.
            if (handValue >= threshold)
            {
                return toMulligan;
            }

            // Example: threshold 12 and four cards worth 5, 2, 3 and 1 total 11, below 12, so
            // share is 3; the cards worth 2 and 1 are mulliganed, and the one worth 3 stays
            // because the test is strict.
            float share = threshold / cardIds.Count;
            for (int i = 0; i < cardIds.Count; i++)
            {
                if (values[i] < share)
                {
                    toMulligan.Add(cardIds[i]);
                }
            }
            return toMulligan;
        }
    }
}
