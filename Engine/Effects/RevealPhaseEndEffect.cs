namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// An Effect with no data; typed handlers match it only by exact type.
    /// </summary>
    public class RevealPhaseEndEffect : Effect
    {
    }
}
