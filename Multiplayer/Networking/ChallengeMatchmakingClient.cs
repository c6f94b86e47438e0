/*
 * Starts a challenge against one named opponent. It builds a JSON body from the player's PvP
 * selections plus the opponent id, looks up the create-challenge URL, and posts it without
 * retries. Failures go to the state update handler's create-challenge error callback. Nothing is
 * returned, so progress shows only through that handler and later server responses.
 */
using BravoNor.Engine;
using BravoNor.Multiplayer.Config;
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	public class ChallengeMatchmakingClient : IChallengeMatchmakingClient
	{
		[Inject]
		public ChannelLogger Logger { private get; set; }

		[Inject]
		public MultiplayerUrlFactory MultiplayerConfig { private get; set; }

		[Inject]
		public PvpModel PvpModel { private get; set; }

		[Inject]
		public BravoNor.Core.Serialization.JsonWrapper JsonWraps { private get; set; }

		[Inject]
		public PvpDataPoster Poster { private get; set; }

		[Inject]
		public MatchmakingStateUpdateHandler StateUpdateHandler { private get; set; }

		[Inject]
		public SelectionDataDictionaryBuilder SelectionDataBuilder { private get; set; }

		public void CreateChallengeAsync(string otherPlayerId)
		{
			string body = BuildRequestBody(otherPlayerId);
			string url = MultiplayerConfig.GetUrl(MpCompleteUrl.CreateChallenge);
			MakeUncancellableRequest(url, body, StateUpdateHandler.HandleCreateChallengeError);
		}

		private void MakeUncancellableRequest(string url, string body, System.Action<Engine.Dtos.ServerErrorResponseDto> handleCreateMatchError)
		{
			// No cancelable is returned or kept, so once posted the request can't be stopped from
			// here.
			Poster.PostWithoutRetries(url, body, handleCreateMatchError);
		}

		private string BuildRequestBody(string otherPlayerId)
		{
			Dictionary<string, string> pvpSelections = SelectionDataBuilder.Build(this.PvpModel.PlayerSelectionData);
			// Dictionary.Add throws if the built selections already contain key "o", so the
			// selection builder must not produce that key.
			pvpSelections.Add("o", otherPlayerId);

			Logger.LogDebug("PVP", "Using PlayerSelectionData: " + PvpModel.PlayerSelectionData);
			Logger.LogDebug("PVP", "Using OtherPlayerId: " + otherPlayerId);

			// The result is the selections map plus "o", serialized as one flat JSON object.
			return JsonWraps.Serialize(pvpSelections);
		}
	}
}
