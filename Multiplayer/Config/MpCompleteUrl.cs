namespace BravoNor.Multiplayer.Config
{
	/// <summary>
	/// The multiplayer server's endpoints; MultiplayerUrlFactory turns each into a full URL.
	/// </summary>
	public enum MpCompleteUrl
	{
		MatchMaking,
		MatchPoll,
		ImHere,
		CancelMatchMaking,
		CreateChallenge,
		InitGame,
		PvPPlay,
		PvPPoll
	}
}
