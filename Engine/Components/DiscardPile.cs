/*
 * Holds the ids of the cards in a discard pile.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    public class DiscardPile : BaseComponent
    {
        public List<int> CardIds = new List<int>();
    }
}
