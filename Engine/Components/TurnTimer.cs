namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A running turn timer, started at StartTime (clock time).
    /// </summary>
    public class TurnTimer : BaseComponent
    {
        public long StartTime;
    }
}
