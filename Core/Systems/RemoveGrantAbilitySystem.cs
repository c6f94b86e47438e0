/*
 * Handles RemoveGrantAbilityEffect by mapping the effect's ability type to its component type and
 * removing one counter, for the effect's duration and source, from the target's component. It then
 * asks GrantableAbilityRemover whether the ability is still active. An inactive ability is
 * recorded as removed in History, but its component is deleted only when its counters are not
 * persistent. Targets that no longer exist, or that lack the component, are skipped.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;
using System;

namespace BravoNor.Core.Systems
{
    public class GrantableAbilityRemover
    {
        [Inject]
        public History History { private get; set; }

        public void TryRemoveAbility(Entity entity, GrantableAbility ability)
        {
            if (!ability.IsActive())
            {
                // Persistent counters keep an inactive component on the entity, yet the removal is
                // still recorded below.
                if (!ability.Counters.IsPersistent)
                {
                    entity.RemoveComponent(ability.GetType());
                }
                RecordAbilityRemoval(entity, ability);
            }
        }

        private void RecordAbilityRemoval(Entity entity, GrantableAbility ability)
        {
            AbilityRemovedRecord record = History.AddRecord<AbilityRemovedRecord>();
            record.SetValue(RecordKey.Entity, entity.Id);
            // The record stores the ability type mapped back from the component, not the component
            // type.
            record.SetValue(RecordKey.Ability, GrantableAbilityTypeUtils.GetTypeFromComponent(ability));
        }
    }

    public class RemoveGrantAbilitySystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }
        [Inject]
        public GrantableAbilityRemover GrantableAbilityRemover { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<RemoveGrantAbilityEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(RemoveGrantAbilityEffect effect)
        {
            Entity target = Model.GetEntityById(effect.TargetId);

            if (target != null)
            {
                RemoveGrantAbilityEffect(effect, target);
            }
        }

        private void RemoveGrantAbilityEffect(RemoveGrantAbilityEffect effect, Entity entity)
        {
            Type componentType = GrantableAbilityTypeUtils.GetComponentType(effect.GrantableAbilityType);
            GrantableAbility ability = (GrantableAbility)entity.GetComponent(componentType);

            if (ability != null)
            {
                // The counter is removed before the check, so TryRemoveAbility judges the state
                // after this removal.
                ability.RemoveCounter(effect.Duration, effect.SourceId);
                GrantableAbilityRemover.TryRemoveAbility(entity, ability);
            }
        }
    }
}
