/*
 * Fills an ordered card pool from a list of card guids through a CardPoolModifier, choosing per
 * player whether to build card entities or store only guids. With CreateAllCardsInDeck set,
 * DeckFactory creates entities from the list, they are associated with the player and then added
 * to the pool in order. Otherwise each guid is added without creating any entity.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class CardPoolInitializer
    {
        private readonly CardPoolModifier Modifier;
        private readonly DeckFactory DeckFactory;

        public CardPoolInitializer(CardPoolModifier modifier, DeckFactory deckFactory)
        {
            Modifier = modifier;
            DeckFactory = deckFactory;
        }

        public virtual void InitializeCardPool(CardPoolInitializationData data)
        {
            if (data.PlayerData.Parameters.CreateAllCardsInDeck)
            {
                CreateAndAddCards(data.CardGuids, data.PlayerEntity, data.CardPool);
            }
            else
            {
                AddCardGuids(data.CardGuids, data.CardPool);
            }
        }

        private void CreateAndAddCards(IEnumerable<int> cardGuids, Entity playerEntity, OrderedCardPool cardPool)
        {
            var cards = DeckFactory.InitializeEntitiesFromDeckList(cardGuids);
            // Association happens before any card enters the pool, so every pooled card already
            // belongs to the player.
            PlayerUtils.AssociateCardsWithPlayer(playerEntity, cards);
            for (var i = 0; i < cards.Count; i++)
            {
                Modifier.AddCard(cards[i], cardPool);
            }
        }

        /// <summary>
        /// Adds guids in list order without creating entities.
        /// </summary>
        private void AddCardGuids(IList<int> cardGuids, OrderedCardPool cardPool)
        {
            for (var i = 0; i < cardGuids.Count; i ++)
            {
                Modifier.AddCardGuid(cardGuids[i], cardPool);
            }
        }
    }
}
