namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a slowed fighter; it fights with 0 attack.
    /// </summary>
    public class Slowed : BaseComponent
    {
    }
}
