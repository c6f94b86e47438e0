/*
 * Holds an entity id, -1 until set, and an attack change.
 */
namespace BravoNor.Engine.Records
{
    public class AttackBuffExpirationRecord : Record
    {
        public int EntityId = -1;
        public int AttackDelta;
    }
}
