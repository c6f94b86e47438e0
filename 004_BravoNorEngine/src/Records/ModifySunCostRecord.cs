using BravoNor.Engine.Components;

namespace BravoNor.Engine.Records
{
    public class ModifySunCostRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public EffectDuration BuffDuration;
        public int SunCostDelta;
    }
}
