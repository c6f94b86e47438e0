/*
 * Redirects a DamageEffect to another effect entity. It gathers candidate entities through Finder
 * and keeps those that still exist and resolve at least one primary target. It picks the first
 * after sorting by EffectEntityByIdSorter. The original damage is then recorded as zero and
 * cancelled, and the chosen entity's effects are queued after the current group. Pooled contexts,
 * lists and TriggerData objects are acquired from and returned to Instances within each call.
 * Finder is not injected and must be assigned before ProcessEffect runs.
 */
namespace BravoNor.Core.Systems
{
    using System.Collections.Generic;

    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;

    public class DamageEffectRedirectorSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances
        {
            private get;
            set;
        }

        [Inject]
        public EntityModel EntityModel
        {
            private get;
            set;
        }

        [Inject]
        public EffectCreator EffectCreator
        {
            private get;
            set;
        }

        [Inject]
        public EffectEntityByIdSorter EffectEntityByIdSorter
        {
            private get;
            set;
        }

        [Inject]
        public TargetEntityFinder TargetFinder
        {
            private get;
            set;
        }

        [Inject]
        public TriggeredEffectTargetScoper TargetScoper
        {
            private get;
            set;
        }

        [Inject]
        public TriggeredEffectTargetChooser TargetChooser
        {
            private get;
            set;
        }

        [Inject]
        public EffectCollection EffectCollection
        {
            private get;
            set;
        }

        [Inject]
        public History History
        {
            private get;
            set;
        }

        [Inject]
        public BravoNor.Core.Utilities.GameStateUtils GameStateUtils
        {
            private get;
            set;
        }

        /// <summary>
        /// Set by the owner rather than injected; ProcessEffect dereferences it on every call.
        /// </summary>
        public EffectEntityFinder Finder
        {
            get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(DamageEffect redirectedEffect)
        {
            EntityQueryContext context = redirectedEffect.ToEntityQueryContext(this.Instances);

            // The list is returned to the pool right after selection; the selected entity is
            // fetched by id from EntityModel, so it does not depend on the list.
            PoolableList<Entity> effectEntities = Finder.AcquireEffectEntityList(context);

            Entity replacementEffectEntity = this.SelectReplacementEffectEntity(effectEntities, redirectedEffect.TargetId, context);

            this.Instances.Return(effectEntities);

            // No candidate with valid targets means the damage goes through unchanged; only the
            // pooled context needs returning.
            if (replacementEffectEntity == null)
            {
                this.Instances.Return(context);
                return;
            }

            // Attaches the original damage data to the replacement entity before its effects are
            // created.
            replacementEffectEntity.AddComponent<DamageEffectRedirectorContext>().FromOriginalEffect(redirectedEffect);

            int targetHealth = this.EntityModel.GetComponentByEntityId<Health>(redirectedEffect.TargetId).CalculateHealth();

            // Records the redirected hit as 0 damage against the target's current health, so
            // history shows the attack without a health change.
            DamageRecorder.RecordDamage(this.History, redirectedEffect, 0, targetHealth);

            redirectedEffect.Cancel();

            // Candidate checks in SelectReplacementEffectEntity overwrote SelfId with each
            // candidate in turn, so it is reset here to the chosen entity before effects are
            // built.
            context.SetSelfIdFromEffectEntity(replacementEffectEntity);

            PoolableList<Effect> createdEffects = this.EffectCreator.CreateEffects(replacementEffectEntity, context);

            // The start effect goes at index 0 so it precedes the created effects in the queued
            // group.
            if (this.ShouldAddRedirectAbilityStart(createdEffects))
            {
                RedirectAbilityStartEffect redirectAbilityEffect = this.CreateRedirectAbilityStartEffect(replacementEffectEntity);

                redirectAbilityEffect.OriginalSourceId = redirectedEffect.SourceId;

                createdEffects.Insert(0, redirectAbilityEffect);
            }

            // Runs after the insertion so the inserted start effect also receives the context.
            CopyContextData(createdEffects, context);

            this.EffectCollection.AddAfterCurrentGroup(createdEffects);

            this.Instances.Return(createdEffects);

            this.Instances.Return(context);
        }

        /// <summary>
        /// Copies the query context into every created effect, including any inserted start effect.
        /// </summary>
        private static void CopyContextData(IList<Effect> createdEffects, EntityQueryContext context)
        {
            for (int i = 0; i < createdEffects.Count; i++)
            {
                createdEffects[i].Context.CopyFrom(context);
            }
        }

        /// <summary>
        /// False when any effect is in the choose-target phase, and false when the list is empty
        /// (Count 0); true only for a non-empty list with no choose-target effect.
        /// </summary>
        private bool ShouldAddRedirectAbilityStart(ICollection<Effect> createdEffects)
        {
            foreach (Effect effect in createdEffects)
            {
                if (this.GameStateUtils.IsEffectChooseTargetPhase(effect))
                {
                    return false;
                }
            }

            return createdEffects.Count > 0;
        }

        /// <summary>
        /// Mutates the shared context's SelfId as a side effect. Target ids pass through primary
        /// finding, then scoping, then choosing with the entity's PrimaryTargetFilter, and the
        /// entity counts only if any id survives all three steps.
        /// </summary>
        private bool EffectEntityHasValidTargets(Entity effectEntity, EntityQueryContext context)
        {
            context.SetSelfIdFromEffectEntity(effectEntity);
            PoolableList<int> targetIds = this.TargetFinder.FindValidPrimaryTargets(effectEntity, context);
            PrimaryTargetFilter filter = effectEntity.GetComponent<PrimaryTargetFilter>();
            this.TargetScoper.FilterTargets(filter, targetIds);
            this.TargetChooser.ChooseTargets(filter, targetIds);
            bool hasTargets = targetIds.Count > 0;
            this.Instances.Return(targetIds);
            return hasTargets;
        }

        /// <summary>
        /// Example: candidates 7 and 3 both exist and have targets, giving two TriggerData entries.
        /// After sorting, whichever the sorter puts first is returned. Every TriggerData and the
        /// list are returned to the pool on both exits.
        /// </summary>
        private Entity SelectReplacementEffectEntity(IEnumerable<Entity> effectEntities, int originalTargetId, EntityQueryContext context)
        {
            PoolableList<TriggerData> triggerDatas = this.Instances.Acquire<PoolableList<TriggerData>>();

            foreach (Entity entity in effectEntities)
            {
                // The existence check comes first, so target finding is skipped for removed
                // entities.
                if (this.EntityModel.EntityExists(entity.Id) && this.EffectEntityHasValidTargets(entity, context))
                {
                    TriggerData triggersData = this.Instances.Acquire<TriggerData>();
                    triggersData.EffectEntityId = entity.Id;
                    triggersData.OriginalTargetId = originalTargetId;
                    triggerDatas.Add(triggersData);
                }
            }

            if (triggerDatas.Count == 0)
            {
                this.Instances.Return(triggerDatas);
                return null;
            }

            ListSorter.Sort(triggerDatas, this.EffectEntityByIdSorter);

            Entity selectedEffectEntity = this.EntityModel.GetEntityById(triggerDatas[0].EffectEntityId);

            foreach (TriggerData triggerData in triggerDatas)
            {
                this.Instances.Return(triggerData);
            }

            this.Instances.Return(triggerDatas);

            return selectedEffectEntity;
        }

        private RedirectAbilityStartEffect CreateRedirectAbilityStartEffect(Entity effectEntity)
        {
            // The cast assumes CreateAbilityStartEffect yields a RedirectAbilityStartEffect for
            // this entity; any other type throws InvalidCastException.
            return (RedirectAbilityStartEffect)this.EffectCreator.CreateAbilityStartEffect(effectEntity.Id);
        }
    }
}
