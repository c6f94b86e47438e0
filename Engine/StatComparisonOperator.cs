namespace BravoNor.Engine
{
    /// <summary>
    /// How StatComparisonEvaluator.CompareValue compares a value with the given amount (value OP amount).
    /// </summary>
    public enum StatComparisonOperator
    {
        Equal = 0,
        NotEqual,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual
    }
}
