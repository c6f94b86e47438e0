/*
 * Creates a deck entity in the given model and returns it. The entity gets a Deck component set
 * from the minimum size and the shuffle flag, plus an OrderedCardPool component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public static class DeckUtils
    {
        public static Entity CreateDeck(EntityModel model, int minimumSize, bool shuffleAtStart)
        {
            Entity deckEntity = model.CreateEntity();
            Deck deckComponent = deckEntity.AddComponent<Deck>();
            deckComponent.MinimumSize = minimumSize;
            deckComponent.ShuffleAtStartOfGame = shuffleAtStart;
            deckEntity.AddComponent<OrderedCardPool>();
            return deckEntity;
        }
    }
}
