using System.Collections.Generic;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// An ordered pool of cards (a deck or superpower pool); index 0 is the top.
    /// </summary>
    public class OrderedCardPool : BaseComponent
    {
        public List<CardPoolEntry> Entries = new List<CardPoolEntry>();

        public bool ContainsCardEntity(int entityId)
        {
            foreach (CardPoolEntry entry in Entries)
            {
                if (entry.EntityId == entityId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The top entry, left in the pool; null when the pool is empty.
        /// </summary>
        public CardPoolEntry GetNextCard()
        {
            return Entries.Count > 0 ? Entries[0] : null;
        }
    }
}
