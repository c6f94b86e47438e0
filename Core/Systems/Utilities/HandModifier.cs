/*
 * Maintains the link between a hand and a card: the hand's CardIds list, plus a HandElement
 * component on the card that names the hand. Adding is skipped if the card is already in that
 * hand. Removal can also start from a card id, finding the hand through HandUtils.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Core.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class HandModifier
    {
        [Inject]
        public EntityModel Entities { private get; set; }


        public virtual void AddCard(Entity handEntity, Entity cardEntity)
        {
            Hand hand = handEntity.GetComponent<Hand>();
            // Prevents a duplicate id and a second HandElement when the same card is added again.
            if (hand.CardIds.Contains(cardEntity.Id))
            {
                return;
            }

            hand.CardIds.Add(cardEntity.Id);
            cardEntity.AddComponent<HandElement>().HandEntityId = handEntity.Id;
        }

        public virtual void RemoveCard(Entity handEntity, Entity cardEntity)
        {
            handEntity.GetComponent<Hand>().CardIds.Remove(cardEntity.Id);
            cardEntity.RemoveComponent<HandElement>();
        }

        public virtual void RemoveCardFromContainingHand(int cardId)
        {
            Entity cardEntity = Entities.GetEntityById(cardId);
            int containingHandId = HandUtils.GetContainingHandId(cardEntity);

            // -1 means the card is in no hand, so there is nothing to remove.
            if (-1 == containingHandId)
            {
                return;
            }

            Entity handEntity = Entities.GetEntityById(containingHandId);
            RemoveCard(handEntity, cardEntity);
        }
    }
}
