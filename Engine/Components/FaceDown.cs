namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that is face down (a gravestone).
    /// </summary>
    public class FaceDown : BaseComponent
    {
    }
}
