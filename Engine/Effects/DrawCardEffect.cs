namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Its deck, hand and drawn-card ids all start at -1 until set.
    /// </summary>
    public class DrawCardEffect : Effect
    {
        public int DeckId = -1;
        public int HandId = -1;
        public int DrawnCardId = -1;
    }
}
