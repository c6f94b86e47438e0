namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that can never be played.
    /// </summary>
    public class Unplayable : BaseComponent
    {
    }
}
