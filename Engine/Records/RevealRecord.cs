/*
 * A Record holding one target id, -1 until set, nothing else.
 */
namespace BravoNor.Engine.Records
{
    public class RevealRecord : Record
    {
        public int TargetId = -1;
    }
}
