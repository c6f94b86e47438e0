/*
 * Evaluates an entity-filter condition against an entity chosen from the query context by a
 * pluggable provider, treating a missing entity as a failed condition.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;


namespace BravoNor.Core.Systems.Utilities {
    public class ContextEntityConditionEvaluator : ConditionEvaluator {
        public ContextEntityProvider EntityProvider;

        public bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context) {
            var entity = EntityProvider.GetEntity(context);
            if (entity == null) {
                return false;
            }
            // The condition must be an EntityFilter; any other Condition type makes this cast
            // throw InvalidCastException.
            return ((EntityFilter)condition).Query.Matches(entity, context);
        }
    }
}
