/*
 * Ends a continuous effect's hold on its targets. For a card, each id in its EffectEntities
 * component is resolved to an effect entity and handled in turn. For each effect entity, one
 * removal effect is queued after the current group per active target and per removable descriptor,
 * and the active target list is then cleared. A card without EffectEntities, or an effect with no
 * ActiveTargets or an empty list, queues nothing.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities
{
    public class ContinuousEffectRemover
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        public virtual void RemoveContinuousEffects(Entity card)
        {
            EffectEntities effectEntities = card.GetComponent<EffectEntities>();
            if (effectEntities == null)
            {
                return;
            }
            IEnumerable<int> effects = effectEntities.EntityIds;
            foreach (int effectId in effects)
            {
                Entity effect = Model.GetEntityById(effectId);
                RemoveActiveEffects(effect);
            }
        }

        public void RemoveActiveEffects(Entity continuousEffect)
        {
            ActiveTargets activeTargets = continuousEffect.GetComponent<ActiveTargets>();
            if (activeTargets == null || activeTargets.TargetIds.Count == 0)
            {
                return;
            }
            PoolableList<Component> removableEffectDescriptors =
                continuousEffect.GetComponents<RemovableEffectDescriptor>();
            // Removal effects are built from TargetIds, so the list is cleared only afterwards;
            // clearing it first would queue none.
            AddRemovalEffects(continuousEffect, removableEffectDescriptors, activeTargets);
            Instances.Return(removableEffectDescriptors);
            activeTargets.TargetIds.Clear();
        }

        private void AddRemovalEffects(
            Entity continuousEffect, PoolableList<Component> removableEffectDescriptors, ActiveTargets activeTargets)
        {
            // Every removal effect gets the effect entity's source as its source, not the effect
            // entity itself.
            int sourceId = continuousEffect.GetComponent<EffectEntity>().SourceId;
            Entity sourceEntity = Model.GetEntityById(sourceId);
            // Queues targets × descriptors effects; for example, 2 targets and 3 descriptors give
            // 6 removal effects.
            foreach (int targetId in activeTargets.TargetIds)
            {
                foreach (RemovableEffectDescriptor descriptor in removableEffectDescriptors)
                {
                    AddRemovalEffect(continuousEffect, descriptor, sourceEntity, targetId);
                }
            }
        }

        private void AddRemovalEffect(
            Entity continuousEffect, RemovableEffectDescriptor descriptor, Entity sourceEntity, int targetId)
        {
            Effect removalEffect = descriptor.ToRemovalEffect(Instances, continuousEffect);
            removalEffect.SourceId = sourceEntity.Id;
            removalEffect.TargetId = targetId;
            // Targets are not revalidated, so removal still goes through for targets that no
            // longer qualify.
            removalEffect.RequiresTargetValidation = false;
            Effects.AddAfterCurrentGroup(removalEffect);
        }
    }
}
