namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks an effect entity whose effects stay applied while its targets qualify.
    /// </summary>
    public class Continuous : BaseComponent
    {
    }
}
