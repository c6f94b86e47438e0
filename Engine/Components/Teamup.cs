namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a fighter that may share a lane with another fighter of its side.
    /// </summary>
    public class Teamup : BaseComponent
    {
    }
}
