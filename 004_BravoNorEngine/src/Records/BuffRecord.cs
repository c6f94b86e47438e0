using BravoNor.Engine.Components;

namespace BravoNor.Engine.Records
{
    public class BuffRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int HealthDelta;
        public int AttackDelta;
        public EffectDuration BuffDuration;
    }
}
