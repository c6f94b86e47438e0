/*
 * Holds a player id, -1 until set, and nothing else.
 */
namespace BravoNor.Engine.Records
{
    public class LoseRecord : Record
    {
        public int PlayerId = -1;
    }
}
