namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that has died.
    /// </summary>
    public class Dead : BaseComponent
    {
    }
}
