/*
 * Creates a heal effect from instances carrying HealAmount; it needs no per-target values.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes healing of each target.
    /// </summary>
    public class HealEffectDescriptor : EffectDescriptor
    {
        public int HealAmount;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            HealEffect effect = instances.Acquire<HealEffect>();
            // The amount is copied at creation, so later changes to HealAmount leave created
            // effects as they are.
            effect.HealAmount = HealAmount;
            return effect;
        }
    }
}
