using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes a buff of attack and health, for the given duration, on each target; its removal
    /// takes back the attack and health it added.
    /// </summary>
    public class BuffEffectDescriptor : RemovableEffectDescriptor
    {
        public int AttackDelta;
        public int HealthDelta;
        public EffectDuration BuffDuration;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            BuffEffect effect = instances.Acquire<BuffEffect>();
            effect.AttackDelta = AttackDelta;
            effect.HealthDelta = HealthDelta;
            effect.BuffDuration = BuffDuration;
            effect.GroupId = GetGroupId(effectEntity);
            return effect;
        }

        public override Effect ToRemovalEffect(InstanceManager instances, Entity effectEntity)
        {
            RemoveBuffEffect effect = instances.Acquire<RemoveBuffEffect>();
            effect.GroupId = GetGroupId(effectEntity);
            return effect;
        }
    }
}
