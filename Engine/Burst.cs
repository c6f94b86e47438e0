namespace BravoNor.Engine
{
    /// <summary>
    /// Marks a burst (trick) card, played as a one-time effect.
    /// </summary>
    public class Burst : BaseComponent
    {
    }
}
