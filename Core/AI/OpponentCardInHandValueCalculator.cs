using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Scores a card in the opponent's hand, which the AI cannot see: every such card is worth the
    /// same flat value.
    /// </summary>
    public class OpponentCardInHandValueCalculator : CardInHandValueCalculator
    {
        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        public virtual float GetValueForCardInHand(Entity cardEntity)
        {
            return ScoringValues.GetOpponentCardInHandValue();
        }
    }
}
