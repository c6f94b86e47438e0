/*
 * Builds concrete effects from an effect descriptor: the descriptor supplies a pooled effect, then
 * the target, source, effect entity and owner ids are stamped on it. The list methods do this once
 * per target id, in enumeration order; EffectEntityConverter calls CreateEffect directly for each
 * descriptor of an effect entity.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Makes the effects an effect descriptor describes, one per target, from the given source and
    /// effect entity, on behalf of the source's owner. The lists come from the pool and belong to
    /// the caller.
    /// </summary>
    public class EffectDescriptorConverter
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        public virtual PoolableList<Effect> CreateEffectsForTargets(EffectDescriptor descriptor, IEnumerable<int> targetIds, int sourceId, Entity effectEntity)
        {
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            // No target ids give an empty list, not null.
            foreach (int targetId in targetIds)
            {
                effects.Add(CreateEffect(descriptor, targetId, sourceId, effectEntity));
            }
            return effects;
        }

        public virtual PoolableList<Effect> CreateRemovalEffectsForTargets(RemovableEffectDescriptor descriptor, IEnumerable<int> targetIds, int sourceId, Entity effectEntity)
        {
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            foreach (int targetId in targetIds)
            {
                // Removal effects get ids only; SetTargetValues is not applied to them.
                Effect effect = descriptor.ToRemovalEffect(Instances, effectEntity);
                SetIds(effect, targetId, sourceId, effectEntity);
                effects.Add(effect);
            }
            return effects;
        }

        public virtual Effect CreateEffect(EffectDescriptor descriptor, int targetId, int sourceId, Entity effectEntity)
        {
            Effect effect = descriptor.ToEffect(Instances, effectEntity);
            SetIds(effect, targetId, sourceId, effectEntity);
            // Runs after SetIds, so the effect passed to the descriptor already has its TargetId.
            descriptor.SetTargetValues(effect, Model);
            return effect;
        }

        private void SetIds(Effect effect, int targetId, int sourceId, Entity effectEntity)
        {
            effect.TargetId = targetId;
            effect.SourceId = sourceId;
            // effectEntity is dereferenced here, so it must not be null.
            effect.EffectEntityId = effectEntity.Id;
            // PlayerId follows the owner of the source entity, not of the target.
            effect.PlayerId = EntityUtils.GetOwnerId(Model.GetEntityById(sourceId));
        }
    }
}
