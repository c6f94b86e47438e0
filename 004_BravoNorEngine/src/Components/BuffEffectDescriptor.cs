using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes a buff of attack and health, for the given duration, on each target.
    /// </summary>
    public class BuffEffectDescriptor : EffectDescriptor
    {
        public int AttackDelta;
        public int HealthDelta;
        public EffectDuration BuffDuration;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            BuffEffect effect = instances.Acquire<BuffEffect>();
            effect.AttackDelta = AttackDelta;
            effect.HealthDelta = HealthDelta;
            effect.BuffDuration = BuffDuration;
            return effect;
        }
    }
}
