namespace BravoNor.Engine
{
    /// <summary>
    /// Marks a superpower card.
    /// </summary>
    public class Superpower : BaseComponent
    {
    }
}
