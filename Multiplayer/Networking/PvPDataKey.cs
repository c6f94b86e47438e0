/*
 * Short key strings used in PvP message dictionaries. SelectionData shares its value with
 * MatchReadyResponseExecutable.OPPONENT_SELECTION_DATA_KEY.
 */
namespace BravoNor.Multiplayer.Networking
{
    public class PvPDataKey
    {
        public const string SelectionData = "sd";
        public const string Type = "ty";
        public const string Play = "p";
        public const string GameId = "gi";
        public const string Messages = "m";
        public const string LastMessageId = "l";
        public const string FactionKey = "f";
        public const string OtherPlayerId = "o";
        public const string Mode = "q";
        /// <summary>
        /// Its value is written as a decimal string by PvPGameConnectorImpl and parsed back by
        /// PlayIdTracker.GetPlayIdFromData.
        /// </summary>
        public const string PlayId = "playId";
        public const string OpponentRank = "or";
    }
}
