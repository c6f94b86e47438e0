using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes turning each target card face down, into a gravestone.
    /// </summary>
    public class TurnIntoGravestoneEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<TurnIntoGravestoneEffect>();
        }
    }
}
