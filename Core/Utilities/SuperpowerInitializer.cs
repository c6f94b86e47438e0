/*
 * Fills a player's superpower pool from the superpower card list in the initialization data,
 * following the same path as the main deck but through a SuperpowerPoolModifier. Its
 * CardPoolInitializer is built at construction. Each call finds the superpower pool entity's
 * OrderedCardPool and lets that initializer create card entities or store guids according to the
 * player's CreateAllCardsInDeck flag.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace BravoNor.Core.Utilities
{
    public class SuperpowerInitializer
    {
        private readonly EntityModel EntityModel;
        private readonly CardPoolInitializer CardPoolInitializer;

        [Construct]
        public SuperpowerInitializer(DeckFactory deckFactory, EntityModel entityModel, SuperpowerPoolModifier superpowerPoolModifier)
        {
            EntityModel = entityModel;
            CardPoolInitializer = new CardPoolInitializer(superpowerPoolModifier, deckFactory);
        }

        public virtual void InitializeSuperpowers(PlayerInitializationData playerData, Entity playerEntity)
        {
            // The superpower pool entity must already exist with an OrderedCardPool component,
            // since neither lookup is null-checked.
            var superpowerPoolEntity = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(playerEntity, EntityModel);
            var cardPool = superpowerPoolEntity.GetComponent<OrderedCardPool>();

            var data = new CardPoolInitializationData
            {
                CardGuids = playerData.SuperpowerCardList,
                CardPool = cardPool,
                PlayerData = playerData,
                PlayerEntity = playerEntity
            };
            CardPoolInitializer.InitializeCardPool(data);
        }
    }
}
