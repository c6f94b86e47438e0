namespace BravoNor.Multiplayer.Networking
{
    using System;
    using System.Collections.Generic;
    using BravoNor.Core.Serialization;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;
    using BravoNor.Multiplayer.Config;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class MatchmakingClient : IMatchmakingClient
    {
        private Cancelable CachedPostHandle;

        [Inject] public ChannelLogger Logger { private get; set; }
        [Inject] public MultiplayerUrlFactory MultiplayerUrlConfig { private get; set; }
        [Inject] public PvpModel PvpModel { private get; set; }
        [Inject] public JsonWrapper JsonWraps { private get; set; }
        [Inject] public PvpDataPoster Poster { private get; set; }
        [Inject] public MatchmakingStateUpdateHandler StateUpdateHandler { private get; set; }
        [Inject] public BasicStateMachine<Cancelable> MatchMakingStateMachine { private get; set; }
        [Inject] public SelectionDataDictionaryBuilder SelectionDataBuilder { private get; set; }

        public void FindMatchAsync()
        {
            // A new find overwrites CachedPostHandle without cancelling the handle stored there,
            // so only the newest find or poll post can be cancelled.
            var requestBody = BuildRequestBody();
            var url = MultiplayerUrlConfig.GetUrl(MpCompleteUrl.MatchMaking);
            MakeCancellableRequest(url, requestBody, StateUpdateHandler.HandleMakeMatchNetworkingError);
        }

        public void PollForMatch()
        {
            var requestBody = BuildRequestBody();
            var url = MultiplayerUrlConfig.GetUrl(MpCompleteUrl.MatchPoll);
            MakeCancellableRequest(url, requestBody, StateUpdateHandler.HandleMatchPollingError);
        }

        public void SendImHereRequest(string gameId)
        {
            // The start notice runs before the body is built, so it has already fired if an
            // invalid faction makes the build throw.
            StateUpdateHandler.HandleImHereStart();
            var body = BuildImHereRequestBody(gameId);
            var url = MultiplayerUrlConfig.GetUrl(MpCompleteUrl.ImHere);

            MakeUncancellableRequest(url, body, StateUpdateHandler.HandleImHereError);
        }

        private void MakeUncancellableRequest(string url, string body, Action<ServerErrorResponseDto> errorHandler)
        {
            // The handle is dropped before the state changes, so a cancel issued from here on only
            // sends the cancel post. The poster's returned handle is not kept.
            CachedPostHandle = null;
            MatchMakingStateMachine.TransitionTo(MatchmakingState.UNCANCELLABLE_STATE);
            Poster.PostWithoutRetries(url, body, errorHandler);
        }

        private void MakeCancellableRequest(string url, string body, Action<ServerErrorResponseDto> errorHandler)
        {
            Logger.LogDebug("PVP", "Using Matchmaking url: " + url);
            // The state changes before the post starts, so the state machine is in the cancellable
            // state before the post's error handler can be called.
            MatchMakingStateMachine.TransitionTo(MatchmakingState.CANCELLABLE_STATE);
            CachedPostHandle = Poster.PostWithoutRetries(url, body, errorHandler);
        }

        private string BuildImHereRequestBody(string gameId)
        {
            var faction = GetFactionStringFromFactionType(PvpModel.PlayerSelectionData.Faction);

            // The body holds the game id, the faction letter and the mode enum's name in lower
            // case.
            var imHereHash = new Dictionary<string, string>
            {
                {PvPDataKey.GameId, gameId},
                {PvPDataKey.FactionKey, faction},
                {PvPDataKey.Mode, PvpModel.Mode.ToString().ToLower()}
            };

            return JsonWraps.Serialize(imHereHash);
        }
        
        /// <summary>
        /// The cancel post is always sent, even when there is nothing in flight, and its errors are
        /// ignored.
        /// </summary>
        public void CancelMatchmaking()
        {
            if (CachedPostHandle != null)
            {
                CachedPostHandle.Cancel();
                // The handle is cleared after cancelling, so a second call does not cancel the
                // same post again.
                CachedPostHandle = null;
            }

            var url = MultiplayerUrlConfig.GetUrl(MpCompleteUrl.CancelMatchMaking);
            Poster.PostWithoutRetries(url, "", dto => { });
        }

        private string BuildRequestBody()
        {
            var hashtable = SelectionDataBuilder.Build(PvpModel.PlayerSelectionData);

            // These Add calls throw if the builder already placed the faction or mode key.
            hashtable.Add(PvPDataKey.FactionKey, GetFactionStringFromFactionType(PvpModel.PlayerSelectionData.Faction));
            hashtable.Add(PvPDataKey.Mode, PvpModel.Mode.ToString().ToLower());

            Logger.LogDebug("PVP", "Using PlayerSelectionData: " + PvpModel.PlayerSelectionData);
            Logger.LogDebug("PVP", "Using Mode: " + PvpModel.Mode);

            return JsonWraps.Serialize(hashtable);
        }

        /// <summary>
        /// Only Plant and Zombie are valid. Any other value throws InvalidFactionException.
        /// </summary>
        public static string GetFactionStringFromFactionType(FactionType faction)
        {
            // The letter is the value both request bodies carry under the faction key, P for Plant
            // and Z for Zombie.
            switch (faction)
            {
                case FactionType.Plant:
                    return "P";
                case FactionType.Zombie:
                    return "Z";
                default:
                    throw new InvalidFactionException("Invalid faction given");
                }
        }
    }
}
