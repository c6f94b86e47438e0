/*
 * Extends EffectIdsRecord with player id, block meter value and charge amount.
 */
namespace BravoNor.Engine.Records
{
    public class ChargeBlockMeterRecord : EffectIdsRecord
    {
        public int PlayerId = -1;
        public int BlockMeterValue;
        public int ChargeAmount;
    }
}
