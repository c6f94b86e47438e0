namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an effect entity whose ability has triggered this turn.
    /// </summary>
    public class TriggeredThisTurn : BaseComponent
    {
    }
}
