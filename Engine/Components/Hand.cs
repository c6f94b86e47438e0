/*
 * Holds a hand's card ids and the most it may hold.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    public class Hand : BaseComponent
    {
        public List<int> CardIds = new List<int>();
        public int MaxCards;

        public bool ContainsLessThanMaximum()
        {
            // The check is strict: 7 cards with MaxCards 7 gives false.
            return CardIds.Count < MaxCards;
        }
    }
}
