namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Both ids default to -1, an id EntityModel never assigns to an entity.
    /// </summary>
    public class DiscardFromDeckEffect : Effect
    {
        public int DeckId = -1;
        public int DiscardPileId = -1;
    }
}
