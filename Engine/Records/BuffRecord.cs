/*
 * Extends EffectIdsRecord with health and attack changes and their EffectDuration.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Engine.Records
{
    public class BuffRecord : EffectIdsRecord
    {
        public int HealthDelta;
        public int AttackDelta;
        public EffectDuration BuffDuration;
    }
}
