namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The secondary targets chosen for an effect entity.
    /// </summary>
    public class SecondaryTargets : Targets
    {
    }
}
