namespace BravoNor.Engine
{
    /// <summary>
    /// When a modifier starts to count: at once, or once its ModifiableInt activates its modifiers (at the next turn end).
    /// </summary>
    public enum ActivationTime
    {
        Immediate = 0,
        NextTurn
    }
}
