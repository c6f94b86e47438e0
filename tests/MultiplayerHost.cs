/*
 * Builds one PvP client for tests by composing the example game on an injector and then binding,
 * on that same injector, the host-side values the multiplayer binders inject. Those values include
 * the two callback handlers, which are this object. The host bindings are all made before
 * PvpServerCommunicationBinder, PvpClientBinder and MatchmakingClientBinder run. Each callback
 * appends its own name to Calls and keeps its latest arguments, so a test can check both the order
 * of callbacks and the last error passed.
 */
using System.Collections.Generic;
using BravoNor.Core.Serialization;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Utilities;
using BravoNor.Example;
using BravoNor.Multiplayer.Config;
using BravoNor.Multiplayer.Identity;
using BravoNor.Multiplayer.Networking;
using strange.extensions.injector.api;

namespace BravoNor.Tests
{
    /// <summary>
    /// One PvP client composed as a host composes it: the game's bindings (ExampleHost.ComposeGame), the three
    /// multiplayer binders on the same injector, and the host's own bindings of what they inject (README, Multiplayer).
    /// The host takes the client's callbacks and records each by name in Calls. Replies and delays run on
    /// Runner: tick it (Runner.Tick) to let them through. Server authority predicts plays with
    /// ServerAuthoritativeGamePredictor, client authority binds the NullGamePredictor.
    /// </summary>
    public class MultiplayerHost : MatchmakingStateUpdateHandler, GameStateUpdateHandler
    {
        public readonly IInjector Injector;
        /// <summary>
        /// Bound as IRoutineRunner below, so work scheduled through that interface waits here until
        /// a test ticks it.
        /// </summary>
        public readonly RoutineRunner Runner = new RoutineRunner();
        public readonly PvpModel PvpModel;
        /// <summary>
        /// These three are bound by value below, so a test that changes these objects after
        /// construction changes what the injector hands out.
        /// </summary>
        public readonly ValidAuthTokenChecker AuthToken = new ValidAuthTokenChecker();
        public readonly StandInSyncCoordinator Sync = new StandInSyncCoordinator();
        public readonly PvpAuthorityDecider Authority = new PvpAuthorityDecider();
        /// <summary>
        /// Names are appended in arrival order and never removed, so repeated callbacks appear once
        /// per call.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Each of these holds only the latest value and is never cleared, so a later callback
        /// overwrites an earlier error.
        /// </summary>
        public GameError LastError;
        public ServerErrorResponseDto LastServerError;
        public ServiceFailure LastFailure;

        public MultiplayerHost(PlayerSelectionData player, string baseUrl = MultiplayerUrlFactory.DefaultBaseUrl,
            bool serverAuthority = false, ulong seed = 1)
        {
            Injector = ExampleHost.ComposeGame(seed);
            PvpModel = new PvpModel { PlayerSelectionData = player };
            // Set from the same flag that picks the predictor below, so the decider and the
            // predictor agree.
            Authority.UseServerAuthority = serverAuthority;
            IInjectionBinder binder = Injector.binder;
            // One object is bound to both handler interfaces, so matchmaking and game callbacks
            // land in the same Calls list.
            binder.Bind<MatchmakingStateUpdateHandler>().ToValue(this);
            binder.Bind<GameStateUpdateHandler>().ToValue(this);
            // CrossContext makes this binding visible across strange contexts, not only in this
            // injector's own.
            binder.Bind<PvpModel>().ToValue(PvpModel).CrossContext();
            binder.Bind<MultiplayerUrlFactory>().ToValue(new MultiplayerUrlFactory { BaseUrl = baseUrl });
            binder.Bind<IRoutineRunner>().ToValue(Runner);
            // ToSingleton creates one instance on first request and returns it for every later
            // request.
            binder.Bind<HttpFactory>().ToSingleton();
            binder.Bind<ChannelLogger>().ToSingleton();
            binder.Bind<JsonWrapper>().ToValue(JsonWrapper.GetInstance());
            binder.Bind<ValidAuthTokenChecker>().ToValue(AuthToken);
            binder.Bind<ISyncCoordinator>().ToValue(Sync);
            binder.Bind<PvpAuthorityDecider>().ToValue(Authority);
            binder.Bind<GameModel>().ToSingleton();
            // With serverAuthority true, ServerAuthoritativeGamePredictor is bound as the
            // singleton GamePredictor; otherwise NullGamePredictor.BindTo does the binding.
            if (serverAuthority)
            {
                binder.Bind<GamePredictor>().To<ServerAuthoritativeGamePredictor>().ToSingleton();
            }
            else
            {
                NullGamePredictor.BindTo(binder);
            }
            // The binders run after all host bindings, and PvpClientBinder binds its dependencies
            // before its services.
            PvpServerCommunicationBinder.BindDependencies(Injector);
            PvpClientBinder.BindDependencies(Injector);
            PvpClientBinder.BindServices(Injector);
            MatchmakingClientBinder.BindDependencies(Injector);
        }

        /// <summary>
        /// A player's selection data as matchmaking sends it; the plants use the example's plant deck and hero.
        /// </summary>
        public static PlayerSelectionData CreatePlayer(string playerId, FactionType faction)
        {
            // Any faction other than Plants gets the zombie ids, e.g. FactionType.Plants gives
            // "plant-deck" and "plant-hero", everything else "zombie-deck" and "zombie-hero".
            bool plants = faction == FactionType.Plants;
            return new PlayerSelectionData
            {
                PlayerId = playerId, PlayerName = playerId, Faction = faction, CanMulligan = true,
                DeckId = plants ? "plant-deck" : "zombie-deck", HeroId = plants ? "plant-hero" : "zombie-hero",
                HeroAssetId = plants ? "plant-hero" : "zombie-hero", Deck = new Dictionary<string, Dictionary<int, int>>(),
            };
        }

        public T Get<T>()
        {
            // Resolves through the composed injector, so singletons come back as the same instance
            // on each call.
            return Injector.binder.GetInstance<T>();
        }

        public void HandleMatchMade() { Calls.Add("HandleMatchMade"); }
        public void HandleImHereStart() { Calls.Add("HandleImHereStart"); }
        public void HandleMakeMatchError() { Calls.Add("HandleMakeMatchError"); }
        public void HandleError(GameError error) { LastError = error; Calls.Add("HandleError"); }
        public void HandleMakeMatchNetworkingError(ServerErrorResponseDto e) { LastServerError = e; Calls.Add("HandleMakeMatchNetworkingError"); }
        public void HandleMatchPollingError(ServerErrorResponseDto e) { LastServerError = e; Calls.Add("HandleMatchPollingError"); }
        public void HandleImHereError(ServerErrorResponseDto e) { LastServerError = e; Calls.Add("HandleImHereError"); }
        public void HandleCreateChallengeError(ServerErrorResponseDto e) { LastServerError = e; Calls.Add("HandleCreateChallengeError"); }

        /// <summary>
        /// The predictor (server authority) starts from the state the server sent.
        /// </summary>
        public void HandleGameInitialized()
        {
            // The predictor copies before the name is recorded, so once HandleGameInitialized is
            // in Calls the copy has already happened.
            Get<GamePredictor>().CopyCurrentGameState();
            Calls.Add("HandleGameInitialized");
        }

        /// <summary>
        /// These three overwrite both LastError and LastServerError together through Record, even
        /// when one of the arguments is null.
        /// </summary>
        public void HandleGameInitializationError(GameError error, ServerErrorResponseDto e) { Record(error, e); Calls.Add("HandleGameInitializationError"); }
        public void HandleSendPlayError(GameError error, ServerErrorResponseDto e) { Record(error, e); Calls.Add("HandleSendPlayError"); }
        public void HandleMessagePollError(GameError error, ServerErrorResponseDto e) { Record(error, e); Calls.Add("HandleMessagePollError"); }
        public void HandleFailure(ServiceFailure failure) { LastFailure = failure; Calls.Add("HandleFailure"); }
        public void HandleDuplicatePlayReceived() { Calls.Add("HandleDuplicatePlayReceived"); }
        public void HandleGameStateUpdated() { Calls.Add("HandleGameStateUpdated"); }
        public void HandleOpponentGameStateInvalid() { Calls.Add("HandleOpponentGameStateInvalid"); }
        public void HandlePredictionSuccess(Play play) { Calls.Add("HandlePredictionSuccess"); }

        private void Record(GameError error, ServerErrorResponseDto serverError)
        {
            LastError = error;
            LastServerError = serverError;
        }
    }
}
