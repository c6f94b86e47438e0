namespace BravoNor.Engine.Records
{
    public class ChargeBlockMeterRecord : Record
    {
        public int PlayerId = -1;
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int BlockMeterValue;
        public int ChargeAmount;
    }
}
