using BravoNor.Core.Data;
using BravoNor.Engine;

namespace BravoNor.Core.Factories
{
    /// <summary>
    /// Puts the card CardGuid on top of the deck of the PlayerFaction player on TurnNumber.
    /// </summary>
    public class MoveCardToTopOfDeckConfig : GameEventConfig
    {
        public int TurnNumber;
        public int CardGuid;
        public FactionType PlayerFaction;
    }
}
