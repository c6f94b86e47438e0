using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes a change of the sun cost of each target card, for the given duration; its removal
    /// takes the change back.
    /// </summary>
    public class ModifySunCostEffectDescriptor : RemovableEffectDescriptor
    {
        public int SunCostDelta;
        public EffectDuration BuffDuration;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            ModifySunCostEffect effect = instances.Acquire<ModifySunCostEffect>();
            effect.SunCostDelta = SunCostDelta;
            effect.BuffDuration = BuffDuration;
            effect.GroupId = GetGroupId(effectEntity);
            return effect;
        }

        public override Effect ToRemovalEffect(InstanceManager instances, Entity effectEntity)
        {
            RemoveModifySunCostEffect effect = instances.Acquire<RemoveModifySunCostEffect>();
            effect.GroupId = GetGroupId(effectEntity);
            return effect;
        }
    }
}
