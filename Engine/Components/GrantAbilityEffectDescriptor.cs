/*
 * Turns the grant description into effects acquired from instances: ToEffect builds the grant, and
 * ToRemovalEffect builds its undo with the same ability type and duration. Neither reads
 * effectEntity, and the caller sets each effect's source and target.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes granting an ability, for the given duration, to each target; its removal takes
    /// back this grant.
    /// </summary>
    public class GrantAbilityEffectDescriptor : RemovableEffectDescriptor
    {
        public GrantableAbilityType GrantableAbilityType;
        public EffectDuration Duration;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            GrantAbilityEffect effect = instances.Acquire<GrantAbilityEffect>();
            effect.GrantableAbilityType = GrantableAbilityType;
            effect.Duration = Duration;
            return effect;
        }

        public override Effect ToRemovalEffect(InstanceManager instances, Entity effectEntity)
        {
            RemoveGrantAbilityEffect effect = instances.Acquire<RemoveGrantAbilityEffect>();
            effect.GrantableAbilityType = GrantableAbilityType;
            // Copied so the removal names the same duration a counter was added with, since
            // GrantableAbility tells its counters apart by duration and source.
            effect.Duration = Duration;
            return effect;
        }
    }
}
