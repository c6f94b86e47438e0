namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that may be played into water lanes.
    /// </summary>
    public class Aquatic : BaseComponent
    {
    }
}
