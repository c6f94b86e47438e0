namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an environment card.
    /// </summary>
    public class Environment : BaseComponent
    {
    }
}
