/*
 * Extends EffectIdsRecord with sun gained, sun attempted, and sun available.
 */
namespace BravoNor.Engine.Records
{
    public class GainSunRecord : EffectIdsRecord
    {
        public int AmountIncremented;
        public int AttemptedAmountIncremented;
        public int AvailableSun;
    }
}
