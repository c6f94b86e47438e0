/*
 * A Record holding one target id, -1 until set, nothing else.
 */
namespace BravoNor.Engine.Records
{
    public class StartInterruptTimerRecord : Record
    {
        public int TargetId = -1;
    }
}
