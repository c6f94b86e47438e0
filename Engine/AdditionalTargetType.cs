namespace BravoNor.Engine
{
    /// <summary>
    /// How an additional target is validated; only IsValidForOriginalQuery lets one through.
    /// </summary>
    public enum AdditionalTargetType
    {
        None = 0,
        IsValidForOriginalQuery
    }
}
