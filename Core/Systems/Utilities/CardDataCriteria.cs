/*
 * A filter for card data: a card matches only if it is usable, its tags contain Subset, and it is
 * aquatic when MustBeAquatic is set.
 */
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public struct CardDataCriteria
    {
        public string Subset;
        public bool MustBeAquatic;

        public bool Matches(CardData card)
        {
            if (!card.Usable)
            {
                return false;
            }
            // A card with null tags never matches, whatever the subset is.
            if (card.Tags == null || !card.Tags.Contains(Subset))
            {
                return false;
            }
            if (MustBeAquatic && !card.IsAquatic)
            {
                return false;
            }
            return true;
        }
    }
}
