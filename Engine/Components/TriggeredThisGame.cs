namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an effect entity whose ability has triggered this game.
    /// </summary>
    public class TriggeredThisGame : BaseComponent
    {
    }
}
