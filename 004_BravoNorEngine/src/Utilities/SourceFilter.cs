namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// An EntityFilter whose Query is matched against the source of the triggering effect.
    /// </summary>
    public class SourceFilter : EntityFilter
    {
    }
}
