/*
 * Holds the deck size limit as a constant of forty cards.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;

namespace BravoNor.Core.Data
{
    public class DeckMeta
    {
        public const int MAX_DECK_SIZE = 40;
    }
}
