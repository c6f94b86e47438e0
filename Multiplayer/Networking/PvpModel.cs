/*
 * Holds the matchmaking and player state for a pvp match. ResetPlayerData clears the selection
 * data and rank and marks both sides connected. It leaves the mode, ticket, node id and
 * matchmaking flag as they are.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpModel
	{
		public PvpMode Mode = PvpMode.Normal;

		public string MatchmakingTicket;

		public PlayerSelectionData PlayerSelectionData;

		public PlayerSelectionData OpponentSelectionData;

		public string OpponentPlayerId;

		public int OpponentRank;

		public string NodeId;

		public Connectivity PlayerConnectivity;

		public Connectivity OpponentConnectivity;

		public bool IsCurrentlyMatchmaking;

		public virtual void ResetPlayerData()
		{
			PlayerSelectionData = null;
			OpponentSelectionData = null;
			OpponentRank = 0;
			PlayerConnectivity = Connectivity.Connected;
			OpponentConnectivity = Connectivity.Connected;
		}

		public virtual bool IsOpponentTracked()
		{
			// Returns false when no opponent selection data is set.
			return OpponentSelectionData?.IsTracked ?? false;
		}
	}
}
