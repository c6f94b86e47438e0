using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes sun each target player gains, counting at once or from the next turn, for the
    /// given duration.
    /// </summary>
    public class GainSunEffectDescriptor : EffectDescriptor
    {
        public int Amount;
        public ActivationTime ActivationTime;
        public EffectDuration Duration;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            GainSunEffect effect = instances.Acquire<GainSunEffect>();
            effect.Amount = Amount;
            effect.ActivationTime = ActivationTime;
            effect.Duration = Duration;
            return effect;
        }
    }
}
