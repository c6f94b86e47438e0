namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that will be discarded from play.
    /// </summary>
    public class MarkedForDeath : BaseComponent
    {
    }
}
