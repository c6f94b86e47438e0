/*
 * Runs the multiplayer jobs end to end: each test builds MultiplayerHost clients, each with its
 * own injector, against a GameServer on a loopback port picked in the constructor. The clients
 * make progress only when RunUntil or RunFor ticks their runners. Client registers every host in
 * Clients, so each wait ticks all of them. StartedGame chains Client, Matched and Initialized.
 * Relay sends a play through the service mapped in RemoteServices, waits until the opponent has
 * applied it, then compares both games through Snapshot. Server.Answer and Server.Fail set the
 * server's replies for a given player and URL before the client acts, and Dispose stops the server
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Multiplayer.Config;
using BravoNor.Multiplayer.Networking;
using BravoNor.StandIn;
using Xunit;

namespace BravoNor.Tests
{
    /// <summary>
    /// The multiplayer jobs, each run by two clients (MultiplayerHost, one injector each) against the
    /// stand-in game server on a free loopback port. Every wait ticks all clients' loops and has a timeout.
    /// </summary>
    public class MultiplayerEndToEndTests : IDisposable
    {
        /// <summary>
        /// Handed to the GameServer, and the fixed waits in the matchmaking tests are multiples of
        /// it, so changing it scales both together.
        /// </summary>
        const int HoldMilliseconds = 100;
        /// <summary>
        /// Bounds every RunUntil wait and every direct HttpClient request.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        /// <summary>
        /// Remote resolves services through this map, so a play type without an entry throws
        /// KeyNotFoundException. EndTurn and EndSurpriseTurn both go through EndTurnService.
        /// </summary>
        static readonly Dictionary<PlayType, Type> RemoteServices = new Dictionary<PlayType, Type>
        {
            { PlayType.StartGame, typeof(StartGameService) }, { PlayType.PlayCard, typeof(PlayCardService) },
            { PlayType.EndTurn, typeof(EndTurnService) }, { PlayType.EndSurpriseTurn, typeof(EndTurnService) },
            { PlayType.Mulligan, typeof(MulliganService) }, { PlayType.EndMulligan, typeof(EndMulliganService) },
            { PlayType.SelectTarget, typeof(SelectTargetService) }, { PlayType.EndSuperblock, typeof(EndSuperblockService) },
            { PlayType.PlaySuperblockCard, typeof(PlaySuperblockCardService) }, { PlayType.Concede, typeof(ConcedeService) },
        };

        /// <summary>
        /// xUnit builds a new test-class instance per test, so each test gets its own server and
        /// port.
        /// </summary>
        readonly GameServer Server = new GameServer(HoldMilliseconds);
        readonly string BaseUrl;
        readonly List<MultiplayerHost> Clients = new List<MultiplayerHost>();

        public MultiplayerEndToEndTests()
        {
            // Binding port 0 makes the system choose a free port. It is read from the endpoint,
            // then the listener is stopped to release it before the server binds it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server.Start(port);
            BaseUrl = "http://127.0.0.1:" + port;
        }

        public void Dispose()
        {
            // Stops the server after each test.
            Server.Stop();
        }

        [Fact]
        public void MatchmakingPairsTwoQueuedPlayersAndCancelTakesOneOut()
        {
            var plants = Client("plants-player", FactionType.Plant);
            var zombies = Client("zombies-player", FactionType.Zombie);

            plants.Get<IMatchmakingClient>().FindMatchAsync();
            // Plants waits queued alone for three hold periods before it cancels.
            RunFor(3 * HoldMilliseconds);
            plants.Get<IMatchmakingClient>().CancelMatchmaking();
            // The runner must be idle so the cancel has finished before zombies queues. Otherwise
            // both could be matched.
            RunUntil(() => plants.Runner.IsIdle, "the cancel");
            zombies.Get<IMatchmakingClient>().FindMatchAsync();
            RunFor(3 * HoldMilliseconds);
            // No handler fired for either client, so the cancel took plants out of the queue.
            Assert.Empty(plants.Calls.Concat(zombies.Calls));

            // Zombies polls while it waits, so it learns of the match plants' request makes.
            plants.Get<IMatchmakingClient>().FindMatchAsync();
            RunUntil(() => plants.Calls.Contains("HandleMatchMade") && zombies.Calls.Contains("HandleMatchMade"), "the match");
            foreach (var (client, opponent) in new[] { (plants, zombies), (zombies, plants) })
            {
                // Each client got exactly these two calls, in this order.
                Assert.Equal(new[] { "HandleImHereStart", "HandleMatchMade" }, client.Calls);
                var serializer = PlayerSelectionDataSerializer.GetInstance();
                // Compared as serialized strings, so every field of the selection data must match.
                Assert.Equal(serializer.SerializeToString(opponent.PvpModel.PlayerSelectionData), serializer.SerializeToString(client.PvpModel.OpponentSelectionData));
                Assert.False(string.IsNullOrEmpty(client.PvpModel.MatchmakingTicket));
            }
        }

        [Fact]
        public void AChallengeIsPairedOnlyWithTheNamedPlayer()
        {
            var plants = Client("plants-player", FactionType.Plant);
            var stranger = Client("stranger", FactionType.Zombie);
            var zombies = Client("zombies-player", FactionType.Zombie);

            plants.Get<IChallengeMatchmakingClient>().CreateChallengeAsync("zombies-player");
            // The stranger sits in normal matchmaking while plants' challenge is open, and must
            // not be paired with it.
            stranger.Get<IMatchmakingClient>().FindMatchAsync();
            RunFor(3 * HoldMilliseconds);
            zombies.Get<IChallengeMatchmakingClient>().CreateChallengeAsync("plants-player");
            // Only the second, reciprocal challenge completes the pair.
            RunUntil(() => plants.Calls.Contains("HandleMatchMade") && zombies.Calls.Contains("HandleMatchMade"), "the match");

            Assert.Equal("zombies-player", plants.PvpModel.OpponentSelectionData.PlayerId);
            Assert.Equal("plants-player", zombies.PvpModel.OpponentSelectionData.PlayerId);
            Assert.Empty(stranger.Calls);
        }

        [Fact]
        public void AnInvalidDeckIsResyncedOnceThenFailsTheMatch()
        {
            var plants = Client("plants-player", FactionType.Plant);
            var zombies = Client("zombies-player", FactionType.Zombie);
            // Plants' first matchmaking request is answered with InvalidDeck.
            Server.Answer("plants-player", MpCompleteUrl.MatchMaking, "InvalidDeck");

            Matched(plants, zombies);
            // One resync, then the match is made with no error reported.
            Assert.Equal(1, plants.Sync.SyncCount);
            Assert.DoesNotContain("HandleMakeMatchError", plants.Calls);

            // A deck the server does not know is refused again after the resync.
            var unknownDeck = Client("unknown-deck-player", FactionType.Plant);
            // Gives the server a deck id it does not have.
            unknownDeck.PvpModel.PlayerSelectionData.DeckId = "no-such-deck";
            unknownDeck.Get<IMatchmakingClient>().FindMatchAsync();
            RunUntil(() => unknownDeck.Calls.Contains("HandleMakeMatchError"), "the failed match");
            // The client resyncs exactly once before giving up.
            Assert.Equal(1, unknownDeck.Sync.SyncCount);

            // A failed resync fails the match though the server would take the deck now.
            var failedSync = Client("failed-sync-player", FactionType.Plant);
            // The resync reports failure, so the client gets no chance to send the request again.
            failedSync.Sync.Status = SyncStatus.FAILED;
            Server.Answer("failed-sync-player", MpCompleteUrl.MatchMaking, "InvalidDeck");
            failedSync.Get<IMatchmakingClient>().FindMatchAsync();
            RunUntil(() => failedSync.Calls.Contains("HandleMakeMatchError"), "the failed sync");
            Assert.Equal(1, failedSync.Sync.SyncCount);
        }

        [Fact]
        public void BothClientsLoadTheServersInitialGame()
        {
            var (plants, zombies) = StartedGame();

            // The entity models serialize to the same bytes on both clients.
            Assert.Equal(Snapshot(plants), Snapshot(zombies));
            // The random generators are at the same position too, so later random draws agree.
            Assert.Equal(plants.Get<MtRandom>().Next(), zombies.Get<MtRandom>().Next());
            foreach (var (client, opponent) in new[] { (plants, zombies), (zombies, plants) })
            {
                GameModel game = client.Get<GameModel>();
                EntityModel model = client.Get<EntityModel>();
                // Each side's local player entity carries its own player id, and its opponent
                // entity carries the other client's id.
                Assert.Equal(client.PvpModel.PlayerSelectionData.PlayerId, Player.GetGuidFromEntity(model.GetEntityById(game.LocalPlayerId)));
                Assert.Equal(opponent.PvpModel.PlayerSelectionData.PlayerId, Player.GetGuidFromEntity(model.GetEntityById(game.OpponentPlayerId)));
            }
        }

        [Fact]
        public void PlaysAreSentOneAtATimeInOrderUnderEitherAuthority()
        {
            // Client authority: each play is applied at once, then sent; the second waits for the first's reply.
            var (plants, zombies) = StartedGame();
            int plantsId = plants.Get<GameModel>().LocalPlayerId;
            // Under client authority the play is applied locally, so Process reports success
            // before any tick.
            Assert.True(Process(plants, new Play { Type = PlayType.StartGame }));
            Assert.True(Process(plants, new Play { Type = PlayType.EndMulligan, PlayerId = plantsId }));
            // Read before any tick, so this is plants' own game right after applying the two plays
            // locally.
            Assert.IsType<MulliganPhaseBlockingEffect>(plants.Get<EffectCollection>().Peek());
            // The opponent counts one update per play, and its game must equal plants' game.
            RunUntil(() => Updates(zombies) == 2 && Snapshot(zombies) == Snapshot(plants), "both plays at the opponent");

            // Server authority: predicted first, applied when the server has accepted it.
            var (serverPlants, serverZombies) = StartedGame(true, "-2");
            string initial = Snapshot(serverPlants);
            bool applied = false;
            Service service = Remote(serverPlants, PlayType.StartGame);
            service.OnSuccess += () => applied = true;
            service.Process(new Play { Type = PlayType.StartGame });
            // Right after Process, only the prediction has been reported: OnSuccess has not fired
            // and the game is unchanged.
            Assert.Equal((true, false, initial), (serverPlants.Calls.Contains("HandlePredictionSuccess"), applied, Snapshot(serverPlants)));
            RunUntil(() => applied && Updates(serverZombies) == 1, "the accepted play");
            Assert.NotEqual(initial, Snapshot(serverPlants));
            Assert.Equal(Snapshot(serverPlants), Snapshot(serverZombies));
            // The next prediction starts from the game with the accepted play applied.
            Assert.Equal(Snapshot(serverPlants), Snapshot(serverPlants, serverPlants.Get<GamePredictor>().CreateDependencyWrapper().Model));
            Assert.DoesNotContain("HandleFailure", plants.Calls.Concat(zombies.Calls).Concat(serverPlants.Calls).Concat(serverZombies.Calls));
        }

        /// <summary>
        /// Under server authority each player's own plays are predicted on a copy that starts again from the game
        /// once its accepted play is applied, so a play that follows another of its own is judged on the real hand.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BothGamesStayTheSameThroughMulliganTurnsAndConcede(bool serverAuthority)
        {
            var (plants, zombies) = StartedGame(serverAuthority);
            int plantsId = plants.Get<GameModel>().LocalPlayerId;
            int zombiesId = zombies.Get<GameModel>().LocalPlayerId;
            Relay(plants, zombies, new Play { Type = PlayType.StartGame });
            // The first card FindMulliganCards returns for plants is mulliganed.
            int card = plants.Get<MulliganCardFinder>().FindMulliganCards(plantsId)[0];
            Relay(plants, zombies, new Play { Type = PlayType.Mulligan, PlayerId = plantsId, CardId = card });
            Relay(plants, zombies, new Play { Type = PlayType.EndMulligan, PlayerId = plantsId });
            Relay(zombies, plants, new Play { Type = PlayType.EndMulligan, PlayerId = zombiesId });

            // Plants' first play posted again (as a retry after a lost reply would be) reaches zombies twice.
            var messages = Post("/PvPPoll", new Dictionary<string, object> { { "gi", zombies.PvpModel.MatchmakingTicket }, { "l", "0" } });
            // The first message is posted back as a play, which repeats plants' StartGame play.
            Post("/PvPPlay", (Dictionary<string, object>)MiniJSON.Json.Deserialize((string)((List<object>)messages["m"])[0]));
            RunUntil(() => zombies.Calls.Contains("HandleDuplicatePlayReceived"), "the duplicate");
            Assert.Equal(Snapshot(plants), Snapshot(zombies));

            // Each pass reads the acting player from the top blocking effect and relays that
            // player's NextPlay. The cap of 200 decisions fails a game that never reaches turn 4
            // at once, instead of waiting for the timeout.
            for (int decisions = 0; plants.Get<TurnCountGetter>().GetTurnCount() < 4; decisions++)
            {
                Assert.True(decisions < 200, "the game does not reach turn 4");
                int acting = ((BlockingEffect)plants.Get<EffectCollection>().Peek()).PlayerId;
                var (actor, opponent) = acting == plantsId ? (plants, zombies) : (zombies, plants);
                Relay(actor, opponent, NextPlay(actor, acting));
            }
            // A concede by zombies makes plants the winner on both clients.
            Relay(zombies, plants, new Play { Type = PlayType.Concede, PlayerId = zombiesId });
            Assert.True(plants.Get<GameStateUtils>().IsGameOver() && zombies.Get<GameStateUtils>().IsGameOver());
            Assert.Equal("plants-player", plants.Get<GameStateDataFactory>().CreateGameStateData().GetWinningPlayerGuid());
        }

        [Fact]
        public void ErrorsReachTheirHandlers()
        {
            // With two retries, each request is tried three times.
            var plants = Client("plants-player", FactionType.Plant, retries: 2);
            var zombies = Client("zombies-player", FactionType.Zombie, retries: 2);
            Matched(plants, zombies);

            // Two retries make three attempts: three failures reach the handler with the server's error code, and
            // the next init gets through after two.
            for (int i = 0; i < 5; i++)
            {
                // The failures are queued per player and URL, and each attempt takes one.
                Server.Fail("plants-player", MpCompleteUrl.InitGame, 503, 42);
            }
            plants.Get<PvpGameInitializer>().InitializeGame();
            RunUntil(() => plants.Calls.Contains("HandleGameInitializationError"), "the init error");
            // The handler gets PLAY_REQUEST_INVALID as the error code, and the server's 503 is
            // kept as the status code.
            Assert.Equal((GameErrorCode.PLAY_REQUEST_INVALID, 503), (plants.LastError.ErrorCode, plants.LastServerError.StatusCode));
            Initialized(plants, zombies);

            // The server refuses plants' next play.
            Server.Answer("plants-player", MpCompleteUrl.PvPPlay, "InvalidPlay");
            // Still true under client authority, because the play is applied before the server
            // answers. The refusal arrives later.
            Assert.True(Process(plants, new Play { Type = PlayType.StartGame }));
            RunUntil(() => plants.Calls.Contains("HandleSendPlayError"), "the invalid play");
            // The refusal is treated as cheating and tracked once.
            Assert.Equal((GameErrorCode.Cheating, 1), (plants.LastError.ErrorCode, plants.Get<PvpCheaterMetrics>().TrackedCount));

            // Three failures each use up all three attempts, for zombies' send and for plants'
            // poll.
            for (int i = 0; i < 3; i++)
            {
                Server.Fail("zombies-player", MpCompleteUrl.PvPPlay, 500);
                Server.Fail("plants-player", MpCompleteUrl.PvPPoll, 502);
            }
            Server.Answer("zombies-player", MpCompleteUrl.PvPPoll, "OpponentsGamestateInvalid");
            // This play's send fails on every attempt.
            Assert.True(Process(zombies, new Play { Type = PlayType.StartGame }));
            RunUntil(() => zombies.Calls.Contains("HandleSendPlayError") && zombies.Calls.Contains("HandleOpponentGameStateInvalid")
                && plants.Calls.Contains("HandleMessagePollError"), "the play, poll and game state errors");
            Assert.Equal(GameErrorCode.SEND_PLAY_FAILED, zombies.LastError.ErrorCode);
            // The poll failure keeps the last status the server returned.
            Assert.Equal((GameErrorCode.MESSAGE_POLL_FAILED, 502), (plants.LastError.ErrorCode, plants.LastServerError.StatusCode));
        }

        /// <summary>
        /// A client signed in as the player (the server tells a cancel's sender by its token).
        /// </summary>
        MultiplayerHost Client(string playerId, FactionType faction, bool serverAuthority = false, int retries = 0)
        {
            // Each client gets its own host and injector, all pointed at this test's server.
            var client = new MultiplayerHost(MultiplayerHost.CreatePlayer(playerId, faction), BaseUrl, serverAuthority);
            client.AuthToken.AuthToken = playerId;
            if (retries > 0)
            {
                // Replaces the retry settings only when retries are asked for.
                client.Injector.binder.Bind<PvpRetryParametersFactory>().ToValue(new Retries { Count = retries });
            }
            // Registered so that every RunUntil also ticks this client.
            Clients.Add(client);
            return client;
        }

        (MultiplayerHost, MultiplayerHost) StartedGame(bool serverAuthority = false, string suffix = "")
        {
            var plants = Client("plants-player" + suffix, FactionType.Plant, serverAuthority);
            var zombies = Client("zombies-player" + suffix, FactionType.Zombie, serverAuthority);
            // Initializing depends on a made match.
            Matched(plants, zombies);
            Initialized(plants, zombies);
            return (plants, zombies);
        }

        /// <summary>
        /// All clients queue before the wait, so they can be paired with each other.
        /// </summary>
        void Matched(params MultiplayerHost[] clients)
        {
            foreach (var client in clients)
            {
                client.Get<IMatchmakingClient>().FindMatchAsync();
            }
            RunUntil(() => clients.All(client => client.Calls.Contains("HandleMatchMade")), "the match");
        }

        void Initialized(MultiplayerHost plants, MultiplayerHost zombies)
        {
            plants.Get<PvpGameInitializer>().InitializeGame();
            zombies.Get<PvpGameInitializer>().InitializeGame();
            RunUntil(() => plants.Calls.Contains("HandleGameInitialized") && zombies.Calls.Contains("HandleGameInitialized"), "the initial game");
            // Polling starts only after both games are loaded, and Relay relies on it to bring the
            // actor's plays to the opponent.
            plants.Get<PvpMessagePoller>().PollForMessages();
            zombies.Get<PvpMessagePoller>().PollForMessages();
        }

        /// <summary>
        /// The actor's client sends the play; the opponent's client applies it, and both games are the same.
        /// </summary>
        void Relay(MultiplayerHost actor, MultiplayerHost opponent, Play play)
        {
            // The opponent's update count before the play. The wait below needs it to rise by at
            // least one.
            int updates = Updates(opponent);
            ServiceFailure? answer = null;
            Service service = Remote(actor, play.Type);
            // answer stays null until the service reports. ServiceFailure.None stands for success.
            new ServiceSubscription().Subscribe(service, () => answer = ServiceFailure.None, failure => answer = failure);
            service.Process(play);
            // Stops at once on a failure. On success it also waits for the opponent to apply the
            // play, for example when its update count goes from 3 to 4.
            RunUntil(() => answer != null && (answer != ServiceFailure.None || Updates(opponent) > updates), play.Type + " at the opponent");
            Assert.True(answer == ServiceFailure.None, play.Type + " refused: " + answer);
            Assert.DoesNotContain("HandleFailure", opponent.Calls);
            Assert.Equal(Snapshot(actor), Snapshot(opponent));
        }

        /// <summary>
        /// Sends the play through the client's remote service; true when the client reports success at once.
        /// </summary>
        static bool Process(MultiplayerHost client, Play play)
        {
            // True only when TestGame.Process reports ServiceFailure.None for the play.
            return TestGame.Process(Remote(client, play.Type), play) == ServiceFailure.None;
        }

        static Service Remote(MultiplayerHost client, PlayType type)
        {
            // Looked up by type with a null name in the client's own injector, so the service acts
            // on that client's game.
            return (Service)client.Injector.binder.GetInstance(RemoteServices[type], null);
        }

        /// <summary>
        /// The acting player's first valid play, target or choice, else the way out of the phase.
        /// </summary>
        static Play NextPlay(MultiplayerHost client, int player)
        {
            // Cases are tried in this order: a pending target choice, then the superblock phase,
            // then the valid plays, then ending the turn.
            Effect top = client.Get<EffectCollection>().Peek();
            var state = client.Get<GameStateUtils>();
            if (top is ChooseTargetBlockingEffect choice)
            {
                // The first valid target of the pending choice.
                return new Play { Type = PlayType.SelectTarget, PlayerId = player, Targets = { client.Get<TargetEntityFinder>().FindValidTargetsFromEffect(choice)[0] } };
            }
            if (top is SuperblockPhaseBlockingEffect)
            {
                // Ends the superblock with the card id the game state returns.
                return new Play { Type = PlayType.EndSuperblock, PlayerId = player, CardId = state.GetSuperblockCardId() };
            }
            List<Play> plays = state.GetValidPlays(player);
            if (plays.Count == 0)
            {
                // With no valid play, the game state supplies which end-turn type applies now.
                return new Play { Type = state.GetCurrentEndTurnPlayType(), PlayerId = player };
            }
            // The play's type is set to PlayCard, so Relay sends it through PlayCardService.
            plays[0].Type = PlayType.PlayCard;
            return plays[0];
        }

        static int Updates(MultiplayerHost client)
        {
            // Counts one entry for each HandleGameStateUpdated the client recorded.
            return client.Calls.Count(call => call == "HandleGameStateUpdated");
        }

        /// <summary>The client's game (or the given model) as the client serializes game data.</summary>
        static string Snapshot(MultiplayerHost client, EntityModel model = null)
        {
            // Base64 makes the bytes comparable as strings and readable in a failure message. A
            // given model, such as the predictor's, is serialized by the same client's platform.
            return Convert.ToBase64String(client.Get<ISerializationPlatform>().Serialize(model ?? client.Get<EntityModel>()));
        }

        Dictionary<string, object> Post(string path, Dictionary<string, object> body)
        {
            using (var http = new HttpClient { Timeout = Timeout })
            {
                // Blocks on the request, so no client is ticked while it runs.
                HttpResponseMessage reply = http.PostAsync(BaseUrl + path, new StringContent(MiniJSON.Json.Serialize(body))).Result;
                return (Dictionary<string, object>)MiniJSON.Json.Deserialize(reply.Content.ReadAsStringAsync().Result);
            }
        }

        void RunUntil(Func<bool> condition, string what)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // The condition is checked before any tick, so a condition that already holds returns
            // at once.
            while (!condition())
            {
                // Fails the test with the awaited step's name once Timeout has passed.
                Assert.True(waited.Elapsed < Timeout, "Timed out waiting for " + what);
                foreach (var client in Clients)
                {
                    client.Runner.Tick();
                }
                // A short sleep between rounds lets the server's threads answer.
                Thread.Sleep(1);
            }
        }

        void RunFor(int milliseconds)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // Clients keep ticking while the time passes.
            RunUntil(() => waited.ElapsedMilliseconds >= milliseconds, "time to pass");
        }

        class Retries : PvpRetryParametersFactory
        {
            public int Count;

            /// <summary>
            /// Retries after a delay of 0.01, in the unit RetryParameters uses. Sending uses the
            /// same settings as polling.
            /// </summary>
            public RetryParameters GetPlayPollingRetryParameters() { return new RetryParameters { RetryCount = Count, RetryDelay = 0.01f }; }
            public RetryParameters GetPlaySendingRetryParameters() { return GetPlayPollingRetryParameters(); }
        }
    }
}
