namespace BravoNor.Engine.Components
{
    /// <summary>
    /// How many cards a hand draws at the start of the game and each turn.
    /// </summary>
    public class DrawConfig : BaseComponent
    {
        public int InitialDrawsFromDeck;
        public int InitialDrawsFromSuperpowerPool;
        public int NumToDrawFromDeckPerTurn;
    }
}
