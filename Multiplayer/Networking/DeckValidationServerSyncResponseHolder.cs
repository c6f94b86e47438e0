/*
 * Resyncs items and player data at critical level, then either restarts matchmaking or reports a
 * matchmaking error. Both sync requests share one responder. On success, league history mode opens
 * a challenge against the stored opponent; any other mode searches for a match again.
 */
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	public class DeckValidationServerSyncResponseHolder
	{
		[Inject]
		public IMatchmakingClient MatchClient { private get; set; }

		[Inject]
		public ISyncCoordinator SyncCoordinator { private get; set; }

		[Inject]
		public MatchmakingStateUpdateHandler MatchmakingStateUpdater { private get; set; }

		[Inject]
		public PvpModel PvpModel { private get; set; }

		[Inject]
		public IChallengeMatchmakingClient ChallengeClient { private get; set; }

		public void SyncPlayerData()
		{
			SyncCoordinator.RequestSyncLevel(SyncDataType.ITEMS,
				SyncLevelRequired.CRITICAL_REQUIRED, ServerSyncResponder);
			SyncCoordinator.RequestSyncLevel(SyncDataType.PLAYER,
				SyncLevelRequired.CRITICAL_REQUIRED, ServerSyncResponder);
			// Both sync levels are requested first, then this single call runs the sync.
			SyncCoordinator.SyncData();
		}

		private void ServerSyncResponder(ServerSyncResults results)
		{
			if(!SyncResultsSuccessful(results))
			{
				MatchmakingStateUpdater.HandleMakeMatchError();
				return;
			}

			ResumeMatchmaking();
		}

		private bool SyncResultsSuccessful(ServerSyncResults results)
		{
			SyncStatus playerStatus = GetStatus(SyncDataType.PLAYER, results);
			SyncStatus itemStatus = GetStatus(SyncDataType.ITEMS, results);
			// Both statuses must equal SUCCESS. If either fails, HandleMakeMatchError is called
			// instead of resuming.
			return playerStatus == itemStatus && playerStatus == SyncStatus.SUCCESS;
		}

		private static SyncStatus GetStatus(SyncDataType dataType, ServerSyncResults results)
		{
			SyncStatus syncStatus;
			// If a type is missing from the results, TryGetValue leaves default(SyncStatus), which
			// passes only if that default is SUCCESS.
			results.SyncResults.TryGetValue(dataType, out syncStatus);
			return syncStatus;
		}

		private void ResumeMatchmaking()
		{
			if(PvpModel.Mode == PvpMode.LeagueHistory)
			{
				ChallengeClient.CreateChallengeAsync(PvpModel.OpponentPlayerId);
			}
			else
			{
				MatchClient.FindMatchAsync();
			}
		}
	}
}
