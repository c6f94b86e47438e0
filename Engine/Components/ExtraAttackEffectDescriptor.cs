using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes an extra attack by each target fighter, in its lane.
    /// </summary>
    public class ExtraAttackEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<ExtraAttackEffect>();
        }
    }
}
