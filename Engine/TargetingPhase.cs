namespace BravoNor.Engine
{
    /// <summary>
    /// The targeting step a choice belongs to: primary targets, or secondary targets.
    /// </summary>
    public enum TargetingPhase
    {
        Primary = 0,
        Secondary
    }
}
