using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes charging each target player's block meter by ChargeAmount.
    /// </summary>
    public class ChargeBlockMeterEffectDescriptor : EffectDescriptor
    {
        public int ChargeAmount;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            ChargeBlockMeterEffect effect = instances.Acquire<ChargeBlockMeterEffect>();
            effect.ChargeAmount = ChargeAmount;
            return effect;
        }
    }
}
