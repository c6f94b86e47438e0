namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Base of the components that tell which effect makes an effect entity trigger.
    /// </summary>
    public abstract class Trigger : BaseComponent
    {
    }
}
