/*
 * Holds card, superpower pool and discard pile ids, each -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class DiscardSuperpowerCardRecord : Record
    {
        public int CardId = -1;
        public int SuperpowerPoolId = -1;
        public int DiscardPileId = -1;
    }
}
