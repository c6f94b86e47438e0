/*
 * Finds effect entities that carry the TriggerType component and whose trigger conditions
 * currently hold. It queries all entities having TriggerType, copies them into a pooled list, and
 * then drops each one for which WillTrigger is false. WillTrigger evaluates the conditions with
 * the context's SelfId temporarily set to the effect's source, and restores the original value on
 * every return path after the swap.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;
using BravoNor.Engine;
using strange.extensions.injector.api;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public class GenericEffectEntityFinder<TriggerType> : EffectEntityFinder where TriggerType : Component
    {
        /// <summary>
        /// Built once per finder instance and reused for every search.
        /// </summary>
        private readonly EntityQuery EffectValidationQuery = new HasComponentQuery(typeof(TriggerType));

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityFinder Finder { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public TriggerValidator Validator { private get; set; }


        public PoolableList<Entity> AcquireEffectEntityList(EntityQueryContext context)
        {
            PoolableList<Entity> effectEntities = FindEffectEntities(context);
            for (int index = 0; index < effectEntities.Count; index++)
            {
                if (!WillTrigger(effectEntities[index], context))
                {
                    // Decrementing the index after a removal makes the loop revisit the slot the
                    // next element shifted into, so no entity is skipped.
                    effectEntities.RemoveAt(index--);
                }
            }
            return effectEntities;
        }

        private PoolableList<Entity> FindEffectEntities(EntityQueryContext context)
        {
            System.Collections.Generic.List<Entity> foundEntities = Finder.FindEntities(EffectValidationQuery, context);

            PoolableList<Entity> effectEntities = Instances.Acquire<PoolableList<Entity>>();
            effectEntities.AddRange(foundEntities);

            return effectEntities;
        }

        public bool WillTrigger(Entity effectEntity, EntityQueryContext context)
        {
            EffectEntity effectComp = effectEntity.GetComponent<EffectEntity>();
            if (effectComp == null)
            {
                // Entities lacking an EffectEntity component never trigger.
                return false;
            }

            int initalSelfId = context.SelfId;
            int effectSourceId = effectComp.SourceId;
            context.SelfId = effectSourceId;

            Entity sourceEntity = Model.GetEntityById(effectSourceId);
            // An effect whose source entity is no longer in the model does not trigger.
            if (sourceEntity == null)
            {
                context.SelfId = initalSelfId;
                return false;
            }

            bool shouldTrigger = Validator.ShouldTriggerEffect(effectEntity, context);

            context.SelfId = initalSelfId;
            return shouldTrigger;
        }
    }
}
