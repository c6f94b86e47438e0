/*
 * Decides whether an effect entity triggers by evaluating every Condition component on it with
 * ConditionEvaluator. All conditions must pass, and an entity with no conditions triggers.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public class TriggerValidator
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public ConditionEvaluator ConditionEvaluator { private get; set; }


        public virtual bool ShouldTriggerEffect(Entity effectEntity, EntityQueryContext context)
        {
            PoolableList<Component> triggerConditions = effectEntity.GetComponents<Condition>();
            bool conditionsAreTrue = ConditionsAreTrue(triggerConditions, effectEntity, context);

            // The pooled component list is returned only after evaluation finishes, since the loop
            // reads from it.
            Instances.Return(triggerConditions);
            return conditionsAreTrue;
        }

        private bool ConditionsAreTrue(IEnumerable<Component> conditions, Entity effectEntity, EntityQueryContext context)
        {
            foreach (Condition condition in conditions)
            {
                // Stops at the first false condition, so later conditions are not evaluated.
                if (!ConditionEvaluator.Evaluate(condition, effectEntity, context))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
