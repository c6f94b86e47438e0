namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// A BlockingEffect subtype that declares no members of its own.
    /// </summary>
    public class MainPhaseBlockingEffect : BlockingEffect
    {
    }
}
