namespace BravoNor.Engine
{
    /// <summary>
    /// Marks a card that is in a superpower pool.
    /// </summary>
    public class SuperpowerPoolElement : BaseComponent
    {
    }
}
