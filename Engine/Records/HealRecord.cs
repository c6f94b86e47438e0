/*
 * Extends EffectIdsRecord with one extra value, the heal amount.
 */
namespace BravoNor.Engine.Records
{
    public class HealRecord : EffectIdsRecord
    {
        public int HealAmount;
    }
}
