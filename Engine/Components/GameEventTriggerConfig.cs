namespace BravoNor.Engine.Components
{
    /// <summary>
    /// What makes a tutorial game event show.
    /// </summary>
    public class GameEventTriggerConfig
    {
    }
}
