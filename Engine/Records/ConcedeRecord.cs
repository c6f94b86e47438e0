/*
 * A Record holding one player id, -1 until set, nothing else.
 */
namespace BravoNor.Engine.Records
{
    public class ConcedeRecord : Record
    {
        public int PlayerId = -1;
    }
}
