/*
 * Holds a target id and an effect entity id, both -1 until set.
 */
namespace BravoNor.Engine.Records
{
    public class ExtraAttackRecord : Record
    {
        public int TargetId = -1;
        public int EffectEntityId = -1;
    }
}
