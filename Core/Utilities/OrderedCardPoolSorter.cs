/*
 * Moves the first entry of an ordered card pool whose Guid matches a given value to index 0,
 * keeping the other entries in their relative order. A Guid that is not in the pool leaves the
 * pool unchanged.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Core.Utilities
{
    public class OrderedCardPoolSorter
    {
        #region Public Methods

        public static void MoveToTop(int cardGuid, OrderedCardPool cardPool)
        {
            var cardIndexToMove = GetCardIndexToMove(cardPool, cardGuid);

            // For example, moving C in [A,B,C] finds index 2, removes it and inserts it at 0,
            // giving [C,A,B].
            if (cardIndexToMove > -1)
            {
                var cardToMoveToTop = cardPool.Entries[cardIndexToMove];
                cardPool.Entries.RemoveAt(cardIndexToMove);
                cardPool.Entries.Insert(0, cardToMoveToTop);
            }
        }

        #endregion

        #region Private Methods

        private static int GetCardIndexToMove(OrderedCardPool cardPool, int searchGuid)
        {
            // A linear scan, so the first match wins when Guids repeat.
            for (int i = 0; i < cardPool.Entries.Count; i++)
            {
                CardPoolEntry cardPoolEntry = cardPool.Entries[i];
                if (searchGuid == cardPoolEntry.Guid)
                    return i;
            }
            return -1;
        }

        #endregion
    }
}
