using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Holds when the entities found by Finder match Query: all of them (All) or at least one (Any).
    /// </summary>
    public class QueryEntityCondition : Condition
    {
        public EntityQuery Finder;
        public EntityQuery Query;
        public QueryEntityConditionEvaluationType ConditionEvaluationType;
    }
}
