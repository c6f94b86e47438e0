namespace BravoNor.Engine
{
    /// <summary>
    /// Which targets count as best when scoping: highest or lowest sort value first.
    /// </summary>
    public enum TargetScopeSortMethod
    {
        NoSortMethod = 0,
        Highest,
        Lowest
    }
}
