namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Each coin may give one extra sun per turn.
    /// </summary>
    public class SunCoins : BaseComponent
    {
        public int Count;
    }
}
