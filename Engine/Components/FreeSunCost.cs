namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Makes the next play of the card free.
    /// </summary>
    public class FreeSunCost : BaseComponent
    {
    }
}
