namespace BravoNor.Engine
{
    /// <summary>
    /// Whether the targets are narrowed to the best ones by their sort value.
    /// </summary>
    public enum TargetScopeType
    {
        NoScope = 0,
        BestValue
    }
}
