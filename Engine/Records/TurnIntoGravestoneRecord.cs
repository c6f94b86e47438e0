/*
 * Extends EffectIdsRecord with an EntityState that each instance creates fresh.
 */
namespace BravoNor.Engine.Records
{
    public class TurnIntoGravestoneRecord : EffectIdsRecord
    {
        public EntityState CardState = new EntityState();
    }
}
