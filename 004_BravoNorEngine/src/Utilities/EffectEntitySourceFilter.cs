namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// An EntityFilter whose Query is matched against the card the effect entity belongs to.
    /// </summary>
    public class EffectEntitySourceFilter : EntityFilter
    {
    }
}
