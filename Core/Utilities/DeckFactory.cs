/*
 * Turns a sequence of card ids into card entities through the injected CardEntityFactory, with one
 * CreateCardEntity call per id.
 */
using System.Collections.Generic;
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class DeckFactory
    {
        [Inject]
        public CardEntityFactory CardEntityFactory { private get; set; }

        public virtual List<Entity> InitializeEntitiesFromDeckList(IEnumerable<int> cardIds)
        {
            List<Entity> cards = new List<Entity>();
            // The result keeps the input's order and length: a repeated id yields one entity per
            // occurrence, and an empty sequence gives an empty list.
            foreach (int cardId in cardIds)
            {
                Entity card = GenerateCard(cardId);
                cards.Add(card);
            }
            return cards;
        }

        private Entity GenerateCard(int cardId)
        {
            return this.CardEntityFactory.CreateCardEntity(cardId);
        }
    }
}
