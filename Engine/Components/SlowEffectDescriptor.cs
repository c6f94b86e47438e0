using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes slowing each target (a slowed fighter deals no damage); its removal unslows it.
    /// </summary>
    public class SlowEffectDescriptor : RemovableEffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<SlowEffect>();
        }

        public override Effect ToRemovalEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<UnslowEffect>();
        }
    }
}
