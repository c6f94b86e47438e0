using BravoNor.Engine.Utilities;

namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// One side of a node: the deck and hero used when the selection names none, and the start
    /// parameters of the player.
    /// </summary>
    public class PlayerConfig
    {
        public string DeckId;
        public string HeroId;
        public PlayerParameters Parameters;
    }
}
