/*
 * Rebuilds a player's deck description from live entities. It looks the player up, then copies the
 * OrderedCardPool guids of the player's deck entity into MainDeckCardIds and those of the
 * superpower pool entity into SuperpowerOverrideCardIds. Only guids are read, so pool entries work
 * whether or not card entities were created for them.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Core.Utilities
{
    public class DeckDataFinder
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public DeckData FindDeck(int playerId)
        {
            var player = Model.GetEntityById(playerId);

            var deckData = new DeckData();
            AddCardGuidsFromDeck(player, deckData);
            // The main deck is read first, then the superpower pool, each into its own list of the
            // new DeckData.
            AddCardGuidsFromSuperpowerPool(player, deckData);

            return deckData;
        }

        private void AddCardGuidsFromDeck(Entity player, DeckData deckData)
        {
            var deckEntity = PlayerUtils.GetDeckEntityFromPlayer(player, Model);
            AddCardGuidsToList(deckEntity, deckData.MainDeckCardIds);
        }

        private void AddCardGuidsFromSuperpowerPool(Entity player, DeckData deckData)
        {
            var cardPoolEntity = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(player, Model);
            AddCardGuidsToList(cardPoolEntity, deckData.SuperpowerOverrideCardIds);
        }

        private void AddCardGuidsToList(Entity orderedCardPoolEntity, System.Collections.Generic.ICollection<int> cardIdPool)
        {
            var deckComponent = orderedCardPoolEntity.GetComponent<OrderedCardPool>();
            AddCardGuidsToList(deckComponent, cardIdPool);
        }

        private void AddCardGuidsToList(OrderedCardPool cardPool, System.Collections.Generic.ICollection<int> cardGuidList)
        {
            // Appends each entry's Guid in pool order to the target collection.
            for (var i = 0; i < cardPool.Entries.Count; i ++)
            {
                var entry = cardPool.Entries[i];
                cardGuidList.Add(entry.Guid);
            }
        }
    }
}
