/*
 * Moves cards into and out of ordered card pools, tagging each card added as an entity with a
 * marker component of the pool's element type and stripping that marker again on removal. The
 * non-generic interface lets callers work with any pool kind without knowing which component it
 * uses. The overloads without a position place cards at the bottom, and every placement is
 * delegated to OrderedCardPoolUtils. Adding by GUID only delegates, so no marker component is
 * attached on that path.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.Systems.Utilities {
    public interface CardPoolModifier
    {
        void AddCard(Entity card, OrderedCardPool cardPool);

        void AddCardAt(Entity card, OrderedCardPool cardPool, DeckPosition position);

        void AddCardGuid(int cardGuid, OrderedCardPool cardPool);

        void AddCardGuidAt(int cardGuid, OrderedCardPool cardPool, DeckPosition deckPosition);

        void RemoveCard(int cardId, int poolId);
    }

    public abstract class CardPoolModifier<ElementType> : CardPoolModifier where ElementType : class, Component {
        [Inject]
        public EntityModel Model { private get; set; }
        [Inject]
        public OrderedCardPoolUtils OrderedCardPoolUtils { private get; set; }
        
        public virtual void AddCardGuid(int cardGuid, OrderedCardPool cardPool) {
            AddCardGuidAt(cardGuid, cardPool, DeckPosition.Bottom);
        }

        /// <summary>
        /// Only a GUID is known here, so no entity exists to tag with ElementType; the pool utility
        /// does the whole insertion.
        /// </summary>
        public virtual void AddCardGuidAt(int cardGuid, OrderedCardPool cardPool, DeckPosition deckPosition) {
            OrderedCardPoolUtils.AddCardGuid(cardGuid, cardPool, deckPosition);
        }

        public virtual void AddCard(Entity card, OrderedCardPool cardPool) {
            AddCardAt(card, cardPool, DeckPosition.Bottom);
        }

        public virtual void AddCardAt(Entity card, OrderedCardPool cardPool, DeckPosition position) {
            // Guards against duplicates: a card already in the pool is skipped entirely, so it
            // neither gets a second ElementType component nor a second slot.
            if (!cardPool.ContainsCardEntity(card.Id)) {
                // The marker is attached before the insertion, so the card carries its pool tag by
                // the time the pool utility places it.
                card.AddComponent<ElementType>();   
                OrderedCardPoolUtils.AddCard(card, cardPool, position);
            }
        }

        /// <summary>
        /// The card leaves the pool first and then loses its marker, looked up again through the
        /// model by id, so callers need only ids, not the entity.
        /// </summary>
        public virtual void RemoveCard(int cardId, int poolId) {
            OrderedCardPoolUtils.RemoveCard(cardId, poolId);
            DisassociateCardWithPool(cardId);
        }

        private void DisassociateCardWithPool(int cardId) {
            Entity card = Model.GetEntityById(cardId);
            card.RemoveComponent<ElementType>();
        }
    }

    /// <summary>
    /// Concrete modifiers that bind the generic base to a specific marker component, one for the
    /// superpower pool and one for the deck.
    /// </summary>
    public class SuperpowerPoolModifier : CardPoolModifier<SuperpowerPoolElement>{ }
    public class DeckModifier : CardPoolModifier<DeckElement> { }
}
