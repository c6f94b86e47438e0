namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The number of turns that have ended.
    /// </summary>
    public class TurnCounter : BaseComponent
    {
        public int Count;
    }
}
