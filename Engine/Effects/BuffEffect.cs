/*
 * Buff data: attack and health deltas, an EffectDuration and a GroupId string.
 */
using BravoNor.Engine.Components;

namespace BravoNor.Engine.Effects
{
    public class BuffEffect : Effect
    {
        public int AttackDelta;
        public int HealthDelta;
        public EffectDuration BuffDuration;
        public string GroupId;
    }
}
