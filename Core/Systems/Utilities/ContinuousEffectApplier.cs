/*
 * Brings a continuous effect's ActiveTargets in line with the targets the target finder returns
 * right now. New targets are found targets not yet active. Removed targets are active ones the
 * finder no longer returns. For every EffectDescriptor, application effects for the new targets
 * are queued after the current group. For every RemovableEffectDescriptor, removal effects for the
 * dropped targets are added to the current group. Example: active {1,2} and found {2,3} give new
 * {3}, active {1,2,3}, then removals {1}, which leaves active {2,3}.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems.Utilities
{
    public class ContinuousEffectApplier
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectDescriptorConverter DescriptorConverter { private get; set;}

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public TargetEntityFinder TargetFinder { protected get; set; }

        public void ApplyEffects(Entity continuousEffect, EntityQueryContext context, int sourceId)
        {
            // Must run before AddActiveTargets; after it, the new targets would already be active
            // and would be subtracted away.
            PoolableList<int> newTargetIds = FindNewTargetIds(continuousEffect, context);
            AddActiveTargets(continuousEffect, newTargetIds);
            // Runs after the add; the new ids are in the found list too, so they are never flagged
            // for removal.
            PoolableList<int> toRemove = FindTargetIdsToRemove(continuousEffect, context);
            RemoveActiveTargets(continuousEffect, toRemove);
            // Only the new targets get application effects; targets that were already active get
            // none again.
            CreateAndAddEffects(continuousEffect, newTargetIds, sourceId, toRemove);
            Instances.Return(newTargetIds);
            Instances.Return(toRemove);
        }

        private void AddActiveTargets(Entity continuousEffect, IEnumerable<int> targetIds)
        {
            ActiveTargets activeTargets = continuousEffect.GetComponent<ActiveTargets>();
            foreach (int targetId in targetIds)
            {
                // The check keeps ActiveTargets free of duplicate ids.
                if (!activeTargets.TargetIds.Contains(targetId))
                {
                    activeTargets.TargetIds.Add(targetId);
                }
            }
        }

        private void RemoveActiveTargets(Entity continuousEffect, IEnumerable<int> targetIds)
        {
            ActiveTargets activeTargets = continuousEffect.GetComponent<ActiveTargets>();
            foreach (int targetId in targetIds)
            {
                if (activeTargets.TargetIds.Contains(targetId))
                {
                    activeTargets.TargetIds.Remove(targetId);
                }
            }
        }

        private void CreateAndAddEffects(
            Entity continuousEffect, 
            PoolableList<int> targetIds, 
            int sourceId, 
            PoolableList<int> toRemove)
        {
            AddApplicationEffects(continuousEffect, targetIds, sourceId);
            AddRemovalEffects(continuousEffect, sourceId, toRemove);
        }

        private void AddApplicationEffects(Entity continuousEffect, PoolableList<int> targetIds, int sourceId)
        {
            PoolableList<Component> effectDescriptors = 
                continuousEffect.GetComponents<EffectDescriptor>();
            foreach (EffectDescriptor descriptor in effectDescriptors)
            {
                // One descriptor can yield several effects, one set across all the given targets;
                // an empty target list is passed through as is.
                PoolableList<Effect> effects = DescriptorConverter.CreateEffectsForTargets(
                    descriptor, targetIds, sourceId, continuousEffect);
                QueueApplicationEffects(effects);
                Instances.Return(effects);
            }
            Instances.Return(effectDescriptors);
        }

        private void AddRemovalEffects(Entity continuousEffect, int sourceId, PoolableList<int> targetIds)
        {
            PoolableList<Component> removableEffectDescriptors =
                continuousEffect.GetComponents<RemovableEffectDescriptor>();
            foreach (RemovableEffectDescriptor descriptor in removableEffectDescriptors)
            {
                PoolableList<Effect> removalEffects = CreateRemovalEffects(
                    continuousEffect, sourceId, targetIds, descriptor);
                Effects.AddToCurrentGroup(removalEffects);
                Instances.Return(removalEffects);
            }
            Instances.Return(removableEffectDescriptors);
        }

        private PoolableList<Effect> CreateRemovalEffects(
            Entity continuousEffect, int sourceId, IEnumerable<int> targetIds, RemovableEffectDescriptor descriptor)
        {
            PoolableList<Effect> removalEffects = DescriptorConverter.CreateRemovalEffectsForTargets(
                descriptor, targetIds, sourceId, continuousEffect);
            for (int i = 0; i < removalEffects.Count; i++)
            {
                // Validation is turned off because these targets are exactly the ones the finder
                // no longer returns.
                removalEffects[i].RequiresTargetValidation = false;
            }
            return removalEffects;
        }

        private PoolableList<int> FindNewTargetIds(Entity continuousEffect, EntityQueryContext context)
        {
            ActiveTargets activeTargets = continuousEffect.GetComponent<ActiveTargets>();
            // The finder's pooled list is edited in place and becomes the caller's newTargetIds,
            // which ApplyEffects returns to the pool.
            PoolableList<int> targetIds = TargetFinder.FindTargets(continuousEffect, context);
            foreach (int targetId in activeTargets.TargetIds)
            {
                targetIds.Remove(targetId);
            }
            return targetIds;
        }

        private PoolableList<int> FindTargetIdsToRemove(Entity continuousEffect, EntityQueryContext context)
        {
            PoolableList<int> removals = Instances.Acquire<PoolableList<int>>();
            ActiveTargets activeTargets = continuousEffect.GetComponent<ActiveTargets>();
            PoolableList<int> validTargetIds = TargetFinder.FindTargets(continuousEffect, context);
            foreach (int targetId in activeTargets.TargetIds)
            {
                if (!validTargetIds.Contains(targetId))
                {
                    removals.Add(targetId);
                }
            }
            Instances.Return(validTargetIds);
            return removals;
        }

        private void QueueApplicationEffects(IEnumerable<Effect> effects)
        {
            foreach (Effect effect in effects)
            {
                Effects.AddAfterCurrentGroup(effect);
            }
        }
    }
}
