/*
 * Builds hand entities and finds which hand holds a card. CreateHand gives the new entity a Hand
 * component capped at maxHandSize, a TurnCounter, and a DrawConfig. The DrawConfig holds the
 * opening draws from the deck and from the superpower pool, plus the number of deck draws per
 * turn.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using Component = BravoNor.Engine.Component;

namespace BravoNor.Core.Utilities
{
    public static class HandUtils
    {
        public static Entity CreateHand(EntityModel model, int initialDrawsFromDeck, int initialDrawsFromSuperpowerPool, int numToDrawFromDeckPerTurn, int maxHandSize)
        {
            Entity handEntity = model.CreateEntity();
            Hand handComponent = handEntity.AddComponent<Hand>();
            handComponent.MaxCards = maxHandSize;
            handEntity.AddComponent<TurnCounter>();
            DrawConfig drawConfigComponent = handEntity.AddComponent<DrawConfig>();
            drawConfigComponent.InitialDrawsFromDeck = initialDrawsFromDeck;
            drawConfigComponent.InitialDrawsFromSuperpowerPool = initialDrawsFromSuperpowerPool;
            drawConfigComponent.NumToDrawFromDeckPerTurn = numToDrawFromDeckPerTurn;

            return handEntity;
        }

        public static int GetContainingHandId(Entity card)
        {
            HandElement handElement = card.GetComponent<HandElement>();
            // A card with no HandElement is not in any hand and yields -1.
            if (handElement == null)
            {
                return -1;
            }
            return handElement.HandEntityId;
        }
    }
}
