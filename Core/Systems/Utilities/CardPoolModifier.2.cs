using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems.Utilities
{
    public interface CardPoolModifier
    {
        void AddCard(Entity card, OrderedCardPool cardPool);

        /// <summary>
        /// Adds a card at the given deck position rather than at the default place.
        /// </summary>
        void AddCardAt(Entity card, OrderedCardPool cardPool, DeckPosition position);

        void AddCardGuid(int cardGuid, OrderedCardPool cardPool);

        void AddCardGuidAt(int cardGuid, OrderedCardPool cardPool, DeckPosition deckPosition);

        /// <summary>
        /// Removal is by ids, unlike the add methods, which take the entity or its guid.
        /// </summary>
        void RemoveCard(int cardId, int poolId);
    }
}
