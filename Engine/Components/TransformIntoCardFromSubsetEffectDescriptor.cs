using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes turning each target card in a lane into a random usable card tagged Subset, in the same
    /// place.
    /// </summary>
    public class TransformIntoCardFromSubsetEffectDescriptor : EffectDescriptor
    {
        public string Subset;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            TransformIntoCardFromSubsetEffect effect = instances.Acquire<TransformIntoCardFromSubsetEffect>();
            effect.Subset = Subset;
            return effect;
        }
    }
}
