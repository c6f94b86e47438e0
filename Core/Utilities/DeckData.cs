/*
 * Holds a deck's name plus its main-deck and superpower-override card id lists.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Utilities
{
    public class DeckData : System.ICloneable
    {
        public string DeckName = string.Empty;
        public readonly List<int> MainDeckCardIds = new List<int>();
        public readonly List<int> SuperpowerOverrideCardIds = new List<int>();

        public object Clone()
        {
            DeckData clone = new DeckData();
            clone.DeckName = this.DeckName;
            // The lists are readonly, so Clone fills the new object's own lists with AddRange;
            // later edits to a clone's lists leave the source untouched.
            clone.MainDeckCardIds.AddRange(this.MainDeckCardIds);
            clone.SuperpowerOverrideCardIds.AddRange(this.SuperpowerOverrideCardIds);
            return clone;
        }
    }
}
