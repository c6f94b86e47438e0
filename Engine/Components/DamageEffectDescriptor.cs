/*
 * Stores a fixed amount and turns it into a pooled DamageEffect when the effect is built.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes damage dealt to each target.
    /// </summary>
    public class DamageEffectDescriptor : EffectDescriptor
    {
        public int DamageAmount;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            // Only DamageAmount is copied onto the acquired effect here.
            DamageEffect effect = instances.Acquire<DamageEffect>();
            effect.DamageAmount = DamageAmount;
            return effect;
        }
    }
}
