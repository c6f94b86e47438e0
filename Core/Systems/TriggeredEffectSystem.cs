/*
 * Reacts to effects of one type T by finding the effect entities that trigger on it and creating
 * their effects. For each found entity, the shared query context is pointed at that entity's
 * source and handed to the effect creator. Effects that result are given a copy of the context and
 * stored in the triggered-effect collection with a TriggerData record. Every pooled list and the
 * context are returned to the instance manager before the handler ends.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using System.Collections.Generic;

namespace BravoNor.Core.Systems
{
    /// <summary>
    /// Non-generic view of the system, so a finder can be assigned without knowing T.
    /// </summary>
    public interface TriggeredEffectSystem : EffectSystem
    {
        EffectEntityFinder Finder { set; }
    }

    public class TriggeredEffectSystem<T> : TriggeredEffectSystem, EffectSystem where T : Effect
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public TriggeredEffectCollection TriggeredEffects { private get; set; }

        [Inject]
        public EffectCreator EffectCreator { private get; set; }

        public EffectEntityFinder Finder { get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<T>(ProcessEffect);
        }

        public void ProcessEffect(Effect effect)
        {
            EntityQueryContext context = effect.ToEntityQueryContext(Instances);
            PoolableList<Entity> effectEntities = Finder.AcquireEffectEntityList(context);
            CreateEffects(effectEntities, context);
            // Returned only after CreateEffects, because the loop reads this list.
            Instances.Return(effectEntities);
            Instances.Return(context);
        }

        private void CreateEffects(IEnumerable<Entity> effectEntities, EntityQueryContext context)
        {
            foreach (Entity effectEntity in effectEntities)
            {
                // One context object serves the whole loop, so SelfId is overwritten for each
                // entity before its effects are created.
                context.SelfId = GetSource(effectEntity);
                CreateEffects(effectEntity, context);
            }
        }

        private static int GetSource(Entity effectEntity)
        {
            return effectEntity.GetComponent<EffectEntity>().SourceId;
        }

        private void CreateEffects(Entity effectEntity, EntityQueryContext context)
        {
            PoolableList<Effect> allEffects = EffectCreator.CreateEffects(effectEntity, context);
            // TriggerData is acquired only when this entity produced at least one effect.
            if (allEffects.Count > 0)
            {
                AddCreatedEffects(effectEntity, allEffects, context);
            }
            Instances.Return(allEffects);
        }

        private void AddCreatedEffects(Entity effectEntity, IEnumerable<Effect> allEffects, EntityQueryContext context)
        {
            // All effects from one effect entity share a single TriggerData.
            TriggerData triggerData = CreateTriggerData(effectEntity, context);
            foreach (Effect effect in allEffects)
            {
                // Copies rather than shares the context, because the shared context is changed for
                // the next entity and then returned to the pool.
                effect.Context.CopyFrom(context);
                TriggeredEffects.Add(triggerData, effect);
            }
        }

        private TriggerData CreateTriggerData(Entity effectEntity, EntityQueryContext context)
        {
            TriggerData triggerData = Instances.Acquire<TriggerData>();
            triggerData.EffectEntityId = effectEntity.Id;
            // Keeps the target of the effect that fired the trigger.
            triggerData.OriginalTargetId = context.TargetId;
            return triggerData;
        }
    }
}
