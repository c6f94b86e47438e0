namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player whose turns are timed.
    /// </summary>
    public class TimedTurns : BaseComponent
    {
    }
}
