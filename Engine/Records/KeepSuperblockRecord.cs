/*
 * Holds a card id and a hand id, both -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class KeepSuperblockRecord : Record
    {
        public int CardId = -1;
        public int HandId = -1;
    }
}
