namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// An EntityFilter whose Query is matched against the effect entity being judged.
    /// </summary>
    public class EffectEntityFilter : EntityFilter
    {
    }
}
