namespace BravoNor.Engine
{
    /// <summary>
    /// Whether every found entity (All) or at least one (Any) must match a QueryEntityCondition's query.
    /// </summary>
    public enum QueryEntityConditionEvaluationType
    {
        All = 0,
        Any
    }
}
