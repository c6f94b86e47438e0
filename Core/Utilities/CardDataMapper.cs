/*
 * Stores CardData in a dictionary keyed by card guid and answers lookups and bulk queries by
 * filling lists the caller supplies. SetCardData replaces any earlier entry for the same guid, and
 * GetCardData returns null for an unknown guid.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Utilities
{
    public class CardDataMapper : CardDataProvider, CardDataSetter
    {
        private readonly Dictionary<int, CardData> CardDataMap = new Dictionary<int, CardData>();

        public virtual void SetCardData(int cardGuid, CardData cardData)
        {
            CardDataMap[cardGuid] = cardData;
        }

        public virtual CardData GetCardData(int cardGuid)
        {
            CardData cardData;
            CardDataMap.TryGetValue(cardGuid, out cardData);
            return cardData;
        }

        /// <summary>
        /// The bulk getters append without clearing the list, in dictionary enumeration order.
        /// </summary>
        public void GetAllCardIds(List<int> cardIds)
        {
            cardIds.AddRange(CardDataMap.Keys);
        }

        public void GetAllCards(List<CardData> cards)
        {
            cards.AddRange(CardDataMap.Values);
        }

        public void GetAllCardsInSet(List<CardData> cards, string set)
        {
            foreach (var cardDataEntry in CardDataMap)
            {
                // Exact string match; a null set selects the cards whose Set is null.
                if (set == cardDataEntry.Value.Set)
                {
                    cards.Add(cardDataEntry.Value);
                }
            }
        }
    }
}
