namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Cards can be drawn while the deck's pool holds more than MinimumSize entries.
    /// </summary>
    public class Deck : BaseComponent
    {
        public int MinimumSize;
        public bool ShuffleAtStartOfGame;
    }
}
