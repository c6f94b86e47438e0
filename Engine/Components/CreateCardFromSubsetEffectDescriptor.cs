using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes creating, in each target lane, a random usable card tagged Subset (an aquatic one in
    /// water), face down if asked.
    /// </summary>
    public class CreateCardFromSubsetEffectDescriptor : EffectDescriptor
    {
        public string Subset;
        public bool ForceFaceDown;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            CreateCardFromSubsetEffect effect = instances.Acquire<CreateCardFromSubsetEffect>();
            effect.Subset = Subset;
            effect.ForceFaceDown = ForceFaceDown;
            return effect;
        }
    }
}
