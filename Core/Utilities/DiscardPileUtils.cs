/*
 * Creates discard-pile entities and appends card ids to a DiscardPile component's CardIds.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public static class DiscardPileUtils
    {
        public static Entity CreateDiscardPile(EntityModel model)
        {
            Entity discardPileEntity = model.CreateEntity();
            discardPileEntity.AddComponent<DiscardPile>();
            return discardPileEntity;
        }

        public static void AddCardsToDiscardPile(DiscardPile discardPile, IEnumerable<Entity> cards)
        { 
            // Ids are appended in the sequence's order as they come, so a card that is already
            // listed is added a second time.
            foreach(Entity card in cards)
            {
                discardPile.CardIds.Add(card.Id);
            }
        }
    }
}
