/*
 * Matchmaking calls: start a search, poll, confirm presence in a game, and cancel.
 */
namespace BravoNor.Multiplayer.Networking
{
	public interface IMatchmakingClient
	{
		void FindMatchAsync();

		void PollForMatch();

		void SendImHereRequest(string gameId);

		void CancelMatchmaking();
	}
}
