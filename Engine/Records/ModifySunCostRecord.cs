/*
 * Extends EffectIdsRecord with a sun cost change and its EffectDuration.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Engine.Records
{
    public class ModifySunCostRecord : EffectIdsRecord
    {
        public EffectDuration BuffDuration;
        public int SunCostDelta;
    }
}
