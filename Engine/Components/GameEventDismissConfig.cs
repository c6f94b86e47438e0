namespace BravoNor.Engine.Components
{
    /// <summary>
    /// What the player must do to close a tutorial game event.
    /// </summary>
    public class GameEventDismissConfig
    {
    }
}
