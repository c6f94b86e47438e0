namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player who loses when drawing from an empty deck.
    /// </summary>
    public class DiesWhenDrawingOnEmpyDeck : BaseComponent
    {
    }
}
