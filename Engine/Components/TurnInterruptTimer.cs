namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player whose turn timer is interrupted.
    /// </summary>
    public class TurnInterruptTimer : BaseComponent
    {
    }
}
