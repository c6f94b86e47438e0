namespace BravoNor.Engine
{
    /// <summary>
    /// Marks a card that is in a deck pool.
    /// </summary>
    public class DeckElement : BaseComponent
    {
    }
}
