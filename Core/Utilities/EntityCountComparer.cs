/*
 * Matches an effect by counting the entities a fixed query finds and comparing that count with an
 * expected value using the given operator. The effect argument itself is never inspected.
 */
using BravoNor.Engine;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Utilities
{
    public class EntityCountComparer : EffectComparer
    {
        readonly int ExpectedCount;
        readonly StatComparisonOperator ComparisonOperator;
        readonly EntityQuery Query;
        readonly EntityFinder Finder;
        
        public EntityCountComparer(int expectedCount, StatComparisonOperator comparisonOperator, EntityQuery query, EntityFinder finder)
        {
            ExpectedCount = expectedCount;
            ComparisonOperator = comparisonOperator;
            Query = query;
            Finder = finder;
        }
        
        public bool Matches(Effect effect)
        {
            // The query runs again on every Matches call, so the result follows the current entity
            // state rather than the state when the comparer was built.
            var entities = Finder.FindEntities(Query);
            return StatComparisonEvaluator.CompareValue(entities.Count, ExpectedCount, ComparisonOperator);
        }
    }
}
