namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that is created in front of the fighters already in its lane.
    /// </summary>
    public class CreateInFront : BaseComponent
    {
    }
}
