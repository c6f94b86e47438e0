namespace BravoNor.Engine.Components
{
    /// <summary>
    /// On turn TurnNumber the card with CardGuid goes to the top of the deck of each player that
    /// PlayerQuery matches.
    /// </summary>
    public class MoveCardToTopOfDeck : BaseComponent
    {
        public int TurnNumber;
        public int CardGuid;
        public EntityQuery PlayerQuery;
    }
}
