using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Scores a card in the AI's own hand, whose identity it knows: the value of its sun cost times
    /// the card's hand multiplier, plus the card's hand addend.
    /// </summary>
    public class LocalCardInHandValueCalculator : CardInHandValueCalculator
    {
        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        [Inject]
        public SunCostCalculator SunCostCalculator { private get; set; }

        public virtual float GetValueForCardInHand(Entity cardEntity)
        {
            int sunCost = SunCostCalculator.CalculateSunCost(cardEntity.GetComponent<SunCost>());
            int guid = Card.GetGuid(cardEntity);
            return ScoringValues.GetCardSunValue(sunCost) * ScoringValues.GetHandValueMult(guid) + ScoringValues.GetHandValueAdd(guid);
        }
    }
}
