using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes destroying each target card in a lane.
    /// </summary>
    public class DestroyCardEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<DestroyCardEffect>();
        }
    }
}
