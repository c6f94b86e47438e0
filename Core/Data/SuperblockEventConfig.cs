using BravoNor.Engine;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// Forces the hero of Faction to block on TurnNumber, drawing CardToDrawId.
    /// </summary>
    public class SuperblockEventConfig : GameEventConfig
    {
        public int TurnNumber;
        public int CardToDrawId;
        public FactionType Faction;
    }
}
