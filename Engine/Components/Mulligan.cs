namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player who may still mulligan.
    /// </summary>
    public class Mulligan : BaseComponent
    {
    }
}
