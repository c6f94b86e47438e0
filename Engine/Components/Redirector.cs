namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Base of the components that make an effect entity replace another effect.
    /// </summary>
    public abstract class Redirector : BaseComponent
    {
    }
}
