/*
 * Re-evaluates every entity carrying a Continuous component each time any effect passes through
 * the router. For each one it reads the entity's EffectEntity, resolves that effect's source in
 * the model, and points the shared query context at that source. It then asks the validator
 * whether the condition holds: if it does, the applier applies the effects, and if not, the
 * remover strips the active ones. One query context is built per incoming effect, shared by all
 * continuous entities in the loop, and returned to the instance manager at the end.
 */
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class ContinuousEffectSystem : EffectSystem
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public TriggerValidator Validator { private get; set; }

        [Inject]
        public ContinuousEffectApplier EffectApplier { private get; set; }

        [Inject]
        public ContinuousEffectRemover EffectRemover { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        /// <summary>
        /// Built once per system instance and reused for every lookup.
        /// </summary>
        private readonly EntityQuery ContinuousEffectQuery =
            new HasComponentQuery(typeof(Continuous));

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForAllEffects(ProcessEffect);
        }

        public void ProcessEffect(Effect effect)
        {
            var context = effect.ToEntityQueryContext(Instances);

            foreach (var continuousEffect in FindContinuousEffects())
            {
                CheckContinuousEffect(continuousEffect, context);
            }

            // Returned only after every continuous entity has been checked, because the loop
            // reuses this one context for each of them.
            Instances.Return(context);
        }

        private IEnumerable<Entity> FindContinuousEffects()
        {
            return Finder.FindEntities(ContinuousEffectQuery);
        }

        private bool GetConditionState(Entity continuousEffect, EntityQueryContext context)
        {
            return Validator.ShouldTriggerEffect(continuousEffect, context);
        }

        private void CheckContinuousEffect(Entity continuousEffect, EntityQueryContext context)
        {
            var effect = continuousEffect.GetComponent<EffectEntity>();
            // Entities that have Continuous but no EffectEntity, or whose source is no longer in
            // the model, are skipped, and their active effects are not removed.
            if (effect == null) return;

            var source = Model.GetEntityById(effect.SourceId);
            if (source == null) return;

            CreateEffects(continuousEffect, context, source.Id);
        }

        private void CreateEffects(Entity continuousEffect, EntityQueryContext context, int sourceId)
        {
            // SelfId is overwritten for each continuous entity, so the condition check treats the
            // current entity's source as self; the context keeps the last source's id until it is
            // returned.
            context.SelfId = sourceId;

            if (GetConditionState(continuousEffect, context))
                EffectApplier.ApplyEffects(continuousEffect, context, sourceId);
            else
                EffectRemover.RemoveActiveEffects(continuousEffect);
        }
    }
}
