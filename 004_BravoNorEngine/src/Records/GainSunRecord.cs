namespace BravoNor.Engine.Records
{
    public class GainSunRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int AmountIncremented;
        public int AttemptedAmountIncremented;
        public int AvailableSun;
    }
}
