namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// An EntityFilter whose Query is matched against the target of the triggering effect.
    /// </summary>
    public class TargetFilter : EntityFilter
    {
    }
}
