namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// A BlockingEffect subtype that declares no fields of its own.
    /// </summary>
    public class MulliganPhaseBlockingEffect : BlockingEffect
    {
    }
}
