namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an effect entity whose ability is triggering.
    /// </summary>
    public class Triggered : BaseComponent
    {
    }
}
