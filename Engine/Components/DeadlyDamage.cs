namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a card that was hit by a deadly source and must die.
    /// </summary>
    public class DeadlyDamage : BaseComponent
    {
    }
}
