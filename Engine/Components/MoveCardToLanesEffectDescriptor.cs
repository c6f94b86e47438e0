using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes moving each target card to the lane chosen as the secondary target.
    /// </summary>
    public class MoveCardToLanesEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<MoveCardToLanesEffect>();
        }
    }
}
