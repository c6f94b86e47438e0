/*
 * Holds an entity id, -1 until set, and a health change.
 */
namespace BravoNor.Engine.Records
{
    public class HealthBuffExpirationRecord : Record
    {
        public int EntityId = -1;
        public int HealthDelta;
    }
}
