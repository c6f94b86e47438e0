/*
 * Holds the "ty" values that the command factory matches against server responses. Lookups use
 * ordinal, case-sensitive dictionary keys, so these must match the server's strings exactly.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class PvpResponseType
	{
		public const string INVALID_DECK = "InvalidDeck";
		public const string JOIN_MATCH = "JoinMatch";
		public const string PLAY_RESPONSE = "PlayResponse";
		public const string WAITING_FOR_MATCH = "WaitingForMatch";
		public const string DUPLICATE_POLL = "DuplicatePoll";
		public const string MATCH_READY = "MatchReady";
		/// <summary>
		/// The value on the wire, InitialGameState, differs from this constant's name.
		/// </summary>
		public const string GAME_INIT = "InitialGameState";
		public const string REPOLL_FOR_MATCH = "RepollForMatch";
		public const string PVP_MESSAGES = "PvpMessages";
		public const string MATCH_FAILED = "MatchFailed";
		public const string PLAY = "Play";
		public const string INVALID_PLAY = "InvalidPlay";
		public const string OPPONENT_INVALID_GAMESTATE = "OpponentsGamestateInvalid";
	}
}
