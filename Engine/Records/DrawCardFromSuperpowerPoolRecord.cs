/*
 * Holds card data, hand, pool and player ids, each id -1 until set, and a block flag.
 */
namespace BravoNor.Engine.Records
{
    public class DrawCardFromSuperpowerPoolRecord : Record
    {
        public CardIdData Card;
        public int HandId = -1;
        public int PoolId = -1;
        public int PlayerId = -1;
        public bool IsBlock;
    }
}
