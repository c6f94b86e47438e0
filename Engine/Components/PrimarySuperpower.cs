namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a hero's primary superpower card.
    /// </summary>
    public class PrimarySuperpower : BaseComponent
    {
    }
}
