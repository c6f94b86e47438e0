namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The primary targets chosen for an effect entity.
    /// </summary>
    public class PrimaryTargets : Targets
    {
    }
}
