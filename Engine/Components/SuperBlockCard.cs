namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks the superpower card drawn by a super block.
    /// </summary>
    public class SuperBlockCard : BaseComponent
    {
    }
}
