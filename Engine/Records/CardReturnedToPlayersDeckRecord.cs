/*
 * Pairs a card id with a deck id; both default to -1.
 */
namespace BravoNor.Engine.Records
{
    public class CardReturnedToPlayersDeckRecord : Record
    {
        public int CardId = -1;
        public int DeckId = -1;
    }
}
