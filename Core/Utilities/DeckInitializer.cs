/*
 * Fills a player's main deck pool from the deck list in the initialization data. At construction
 * it builds its own CardPoolInitializer around the DeckModifier and DeckFactory. Each call finds
 * the deck entity's OrderedCardPool and leaves the choice between creating entities and storing
 * guids to that initializer.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace BravoNor.Core.Utilities
{
    public class DeckInitializer
    {
        private readonly EntityModel EntityModel;
        private readonly CardPoolInitializer CardPoolInitializer;

        [Construct]
        public DeckInitializer(DeckFactory deckFactory, DeckModifier deckModifier, EntityModel entityModel)
        {
            EntityModel = entityModel;
            CardPoolInitializer = new CardPoolInitializer(deckModifier, deckFactory);
        }

        public void InitializeDeck(PlayerInitializationData playerData, Entity playerEntity)
        {
            // This reads the player's main deck entity.
            var deckEntity = PlayerUtils.GetDeckEntityFromPlayer(playerEntity, EntityModel);
            // The deck entity is expected to have an OrderedCardPool component already, since the
            // result is passed on unchecked.
            var cardPool = deckEntity.GetComponent<OrderedCardPool>();

            // PlayerData travels with the guids because the initializer reads its
            // CreateAllCardsInDeck flag.
            var data = new CardPoolInitializationData
            {
                CardGuids = playerData.DeckList,
                CardPool = cardPool,
                PlayerData = playerData,
                PlayerEntity = playerEntity
            };
            CardPoolInitializer.InitializeCardPool(data);
        }
    }
}
