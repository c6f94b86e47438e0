/*
 * Keeps a card and a discard pile linked both ways. The card gets or loses a DiscardPileElement
 * naming the pile, and the pile's DiscardPile.CardIds list gains or loses the card id.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class DiscardPileModifier
    {
        [Inject]
        public EntityModel Entities { private get; set; }


        public virtual void AddCard(int cardId, int discardPileId)
        {
            Entity cardEntity = Entities.GetEntityById(cardId);
            // AddComponent is used rather than GetOrAdd, and the id is appended without checking
            // for duplicates.
            cardEntity.AddComponent<DiscardPileElement>().DiscardPileId = discardPileId;

            Entity discardPileEntity = Entities.GetEntityById(discardPileId);
            discardPileEntity.GetComponent<DiscardPile>().CardIds.Add(cardEntity.Id);
        }

        public virtual void RemoveCard(int cardId, int discardPileId)
        {
            Entities.GetEntityById(cardId).RemoveComponent<DiscardPileElement>();
            Entities.GetEntityById(discardPileId).GetComponent<DiscardPile>().CardIds.Remove(cardId);
        }
    }
}
