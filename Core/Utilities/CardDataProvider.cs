/*
 * Reads card data by guid; the bulk methods fill a list the caller supplies instead of returning a
 * new one, and one of them filters by set name.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Utilities
{
    public interface CardDataProvider
    {
        CardData GetCardData(int cardGuid);
        void GetAllCards(List<CardData> cards);
        void GetAllCardIds(List<int> cardIds);
        void GetAllCardsInSet(List<CardData> cards, string set);
    }
}
