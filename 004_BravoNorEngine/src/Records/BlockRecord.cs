namespace BravoNor.Engine.Records
{
    public class BlockRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int DamageAmount;
        public int BlocksRemaining;
        public int EffectGroupId = -1;
        public int LaneId = -1;
        public bool WillKillHero;
    }
}
