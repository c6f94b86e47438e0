namespace BravoNor.Engine.Components
{
    /// <summary>
    /// How long a granted ability counter or a modifier lasts. Turn and EndOfTurn both end at the end
    /// of the current turn; Permanent stays until removed.
    /// </summary>
    public enum EffectDuration
    {
        Permanent = 0,
        Turn = 1,
        EndOfTurn = 2
    }
}
