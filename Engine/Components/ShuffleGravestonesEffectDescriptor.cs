using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes shuffling the places of all gravestones (face-down cards) in the lanes; it needs no
    /// target.
    /// </summary>
    public class ShuffleGravestonesEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<ShuffleGravestonesEffect>();
        }
    }
}
