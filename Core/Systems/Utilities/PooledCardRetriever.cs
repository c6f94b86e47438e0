/*
 * Gives the entity for the next entry of an ordered card pool. An entry with an EntityId already
 * set is looked up in the model. An entry whose EntityId is -1 has a card created from its Guid
 * with the default owner, and the new entity id is written into the entry. If the factory returns
 * null for that Guid, an InvalidCardGuidException is thrown.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using System;

namespace BravoNor.Core.Systems.Utilities
{
    public class PooledCardRetriever
    {
        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public CardEntityFactory CardFactory { private get; set; }

        public virtual Entity GetNextCard(OrderedCardPool cardPool)
        {
            CardPoolEntry nextCard = cardPool.GetNextCard();
            // -1 means the entry has no entity yet.
            return (nextCard.EntityId != -1) ?
                   Model.GetEntityById(nextCard.EntityId) :
                   CreateNextCard(nextCard);
        }

        private Entity CreateNextCard(CardPoolEntry nextCard)
        {
            Entity card = CardFactory.CreateCardEntityWithDefaultOwner(nextCard.Guid);
            if (card == null)
            {
                throw new InvalidCardGuidException(nextCard.Guid);
            }
            // Writes the created entity's id into the entry.
            nextCard.EntityId = card.Id;
            return card;
        }
    }

    public class InvalidCardGuidException : Exception
    {
        /// <summary>
        /// The message includes the guid that had no card data.
        /// </summary>
        public InvalidCardGuidException (int guid) :
            base(string.Format("No data for card with guid {0}", guid))
        { }
    }
}
