/*
 * Evaluates a condition over every entity the condition's finder returns, checking each against
 * the condition's query. In All mode it returns false at the first entity that does not match and
 * true otherwise. In Any mode it returns true at the first match and false otherwise.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public class QueryEntityConditionEvaluator : ConditionEvaluator
    {
        [Inject]
        public EntityFinder EntityFinder { private get; set; }

        public bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context)
        {
            QueryEntityCondition finderCondition = (QueryEntityCondition)condition;
            QueryEntityConditionEvaluationType conditionEvaluationType =
                finderCondition.ConditionEvaluationType;
            // The finder is run with the current context, so what it finds depends on that
            // context.
            foreach (Entity entity in EntityFinder.FindEntities(finderCondition.Finder, context))
            {
                bool matches = finderCondition.Query.Matches(entity, context);
                switch (finderCondition.ConditionEvaluationType)
                {
                    case QueryEntityConditionEvaluationType.All:
                        if (!matches)
                        {
                            return false;
                        }
                        break;
                    case QueryEntityConditionEvaluationType.Any:
                        if (matches)
                        {
                            return true;
                        }
                        break;
                }
            }
            // Reached only when the loop did not exit early. With no entities found, All gives
            // true and Any gives false; any other evaluation type also gives false.
            return conditionEvaluationType == QueryEntityConditionEvaluationType.All;
        }
    }
}
