/*
 * Holds a source id and a target id, both -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class ExtraAttackCancelledRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
    }
}
