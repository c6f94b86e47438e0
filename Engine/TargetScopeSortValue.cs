namespace BravoNor.Engine
{
    /// <summary>
    /// The stat targets are sorted by when scoping.
    /// </summary>
    public enum TargetScopeSortValue
    {
        None = 0,
        Attack,
        Health
    }
}
