namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that may be played in the surprise phase.
    /// </summary>
    public class Surprise : BaseComponent
    {
    }
}
