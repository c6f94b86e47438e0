using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Scores an opening-hand card by its tags: the sum of the mulligan values of the tags that
    /// have one. A card without tags is worth 0.
    /// </summary>
    public class MulliganValueCalculator
    {
        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        public virtual float GetMulliganValue(Entity card)
        {
            float value = 0f;
            Tags tags = card.GetComponent<Tags>();
            if (tags == null)
            {
                return value;
            }
            foreach (string tag in tags.TagList)
            {
                if (ScoringValues.HasMulliganValueForTag(tag))
                {
                    value += ScoringValues.FindMulliganValueForTag(tag);
                }
            }
            return value;
        }
    }
}
