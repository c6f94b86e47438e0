namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that is played face down.
    /// </summary>
    public class PlaysFaceDown : BaseComponent
    {
    }
}
