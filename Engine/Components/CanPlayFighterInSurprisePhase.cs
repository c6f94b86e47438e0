namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player who may play fighters during the surprise phase.
    /// </summary>
    public class CanPlayFighterInSurprisePhase : BaseComponent
    {
    }
}
