/*
 * Tests one MultiplayerHost client with no server behind it. Some tests hand server replies
 * straight to HttpResponseCommandFactory and run the resulting command. Others call Host, which
 * rebinds HttpFactory in the client's injector to a FakeHttp. FakeHttp records each POST with its
 * callback, so the test decides when and how each request is answered. Results are read from
 * host.Calls, the ordered names of the handlers the client invoked, and from host.LastError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Example;
using BravoNor.Matchmaking;
using BravoNor.Multiplayer.Networking;
using strange.extensions.injector.api;
using Xunit;

namespace BravoNor.Tests
{
    public class MultiplayerClientTests
    {
        static PlayerSelectionData Player(string id, FactionType faction)
        {
            return MultiplayerHost.CreatePlayer(id, faction);
        }

        /// <summary>The client's HTTP: keeps each POST; the test answers it through Reply.</summary>
        class FakeHttp : HttpFactory, IHttp
        {
            /// <summary>
            /// Kept in arrival order with each request's callback, so a test can count what went
            /// out, then answer a request with any status and at any time.
            /// </summary>
            public readonly List<(string Url, string Body, HttpResponseDelegate Reply)> Posts = new List<(string, string, HttpResponseDelegate)>();
            /// <summary>When set, a POST is answered with this body before Post returns.</summary>
            public string AnswerAtOnce;

            /// <summary>
            /// Hands out this same instance, so every IHttp the client gets from the factory adds
            /// to one Posts list.
            /// </summary>
            public override IHttp CreateWithoutUsingUnity() { return this; }
            /// <summary>
            /// A GET through this object throws NotSupportedException, which fails the test.
            /// </summary>
            public Cancelable Get(string url, HttpResponseDelegate callback, Dictionary<string, string> headers) { throw new NotSupportedException(); }
            public Cancelable Post(string url, string body, HttpResponseDelegate callback, Dictionary<string, string> headers)
            {
                Posts.Add((url, body, callback));
                // Answering inside Post runs the caller's callback before Post has returned to it.
                if (AnswerAtOnce != null)
                {
                    callback(200, AnswerAtOnce);
                }
                return NullCancelable.Instance;
            }
        }

        /// <summary>
        /// The client plays plants, and its HTTP goes to the returned FakeHttp.
        /// </summary>
        static MultiplayerHost Host(out FakeHttp http)
        {
            var host = new MultiplayerHost(Player("plants-player", FactionType.Plant));
            http = new FakeHttp();
            host.Injector.binder.Bind<HttpFactory>().ToValue(http);
            return host;
        }

        [Fact]
        public void InitialGameStateLoadsTheServersModelAndPlaysRoundTrip()
        {
            // The server's side: a game set up and started by this library, serialized like the client reads it.
            IInjector server = ExampleHost.ComposeGame(5);
            var players = ExampleHost.SetUpGame(server);
            // Starting the game on the server side makes the served model the one after StartGame,
            // not the bare setup.
            server.binder.GetInstance<ServiceFactory>().GetService(PlayType.StartGame).Process(new Play { Type = PlayType.StartGame });
            ISerializationPlatform platform = new ModelSerializationPlatform(GameTypeModel.Create());
            EntityModel served = server.binder.GetInstance<EntityModel>();
            MtRandom rng = server.binder.GetInstance<MtRandom>();
            // Both the entity model and the generator state are base64 of the same platform's
            // serialization, under the keys the client reads.
            var reply = new Dictionary<string, object>
            {
                { "ty", PvpResponseType.GAME_INIT },
                { "entityModel", Convert.ToBase64String(platform.Serialize(served)) },
                { "rngSeedData", Convert.ToBase64String(platform.Serialize(new RngSeedData { Seed = rng.GetSeed(), Calls = rng.GetCallCount() })) },
            };

            var host = new MultiplayerHost(Player("plants-player", FactionType.Plant));
            host.PvpModel.OpponentSelectionData = Player("zombies-player", FactionType.Zombie);
            ExampleHost.SetUpGame(host.Injector); // an earlier game in the client's model is replaced, not merged
            host.Get<HttpResponseCommandFactory>().Create(reply).Execute();

            // Execute handles the reply synchronously, so exactly one handler call is recorded by
            // now.
            Assert.Equal(new[] { "HandleGameInitialized" }, host.Calls);
            // The client plays plants, and the test expects the server's second player to become
            // its local player and the first to become its opponent.
            Assert.Equal(players.PlayerIds[1].EntityId, host.Get<GameModel>().LocalPlayerId);
            Assert.Equal(players.PlayerIds[0].EntityId, host.Get<GameModel>().OpponentPlayerId);
            Assert.Equal(TestGame.Dump(served), TestGame.Dump(host.Get<EntityModel>()));
            // The next numbers match only if the client restored both the seed and the count of
            // calls made, so both generators continue one sequence.
            Assert.Equal(rng.Next(), host.Get<MtRandom>().Next());

            // Targets and OrderInTargetLocation are set so the round trip also covers a list and
            // non-default fields.
            var play = new Play { Type = PlayType.PlayCard, PlayerId = 2, CardId = 17, Targets = { 4, 9 }, OrderInTargetLocation = 1 };
            byte[] sent = host.Get<GameCommandSerializer>().SerializePlay(play);
            // The receiving side takes the play's bytes as base64 under "p" in a message
            // dictionary.
            var received = host.Get<PvpPlaySerializationUtil>().Deserialize<GameCommandDto>(
                new Dictionary<string, object> { { "p", Convert.ToBase64String(sent) } });
            Assert.Equal(TestGame.Dump(play), TestGame.Dump(received.Play));
        }

        [Fact]
        public void MatchmakingRequestWaitsForAValidAuthToken()
        {
            var host = Host(out FakeHttp http);
            host.AuthToken.IsTokenValid = false;

            host.Get<IMatchmakingClient>().FindMatchAsync();
            // While the token is invalid, no request goes out.
            Assert.Empty(http.Posts);

            host.AuthToken.IsTokenValid = true;
            // Only setting the property follows, with no further call, so the client must send the
            // pending request when the token becomes valid.
            Assert.Equal("http://127.0.0.1:8780/MatchMaking", http.Posts.Single().Url);
            var body = (Dictionary<string, object>)MiniJSON.Json.Deserialize(http.Posts[0].Body);
            Assert.Equal(("P", "normal"), ((string)body["f"], (string)body["q"]));
        }

        [Fact]
        public void AFailedPlayLeavesTheQueueAndTheNextIsSent()
        {
            var host = Host(out FakeHttp http);
            var poster = host.Get<PvpPlayPoster>();
            var results = new List<string>();
            foreach (string play in new[] { "first", "second" })
            {
                poster.Post("http://127.0.0.1:8780/PvPPlay", play, () => results.Add(play + " sent"), () => results.Add(play + " failed"));
            }
            // Two plays are queued, but only the first is sent; the second waits for the first's
            // reply.
            Assert.Single(http.Posts);

            // A 500 reply fails the first play, records SEND_PLAY_FAILED and releases the second.
            http.Posts[0].Reply(500, "");
            Assert.Equal(GameErrorCode.SEND_PLAY_FAILED, host.LastError.ErrorCode);
            Assert.Equal("second", http.Posts[1].Body);
            http.Posts[1].Reply(200, "{\"ty\":\"PlayResponse\"}");
            Assert.Equal(new[] { "first failed", "second sent" }, results);

            // A retry whose send is answered at once ends the request there.
            host.Get<PvpDataPoster>().Post("http://127.0.0.1:8780/PvPPlay", "third", e => results.Add("third failed"), new RetryParameters { RetryCount = 1 });
            // Set only after the third's first POST went out, so just its retry is answered inside
            // Post.
            http.AnswerAtOnce = "{\"ty\":\"PlayResponse\"}";
            http.Posts[2].Reply(500, "");
            // Trace: first, second, third, then one retry after the 500 makes four POSTs. The
            // retry succeeds, so "third failed" is never added and results keeps two entries.
            Assert.Equal(4, http.Posts.Count);
            Assert.Equal(2, results.Count);
        }

        [Fact]
        public void APlayDeliveredAgainAfterANoticeWithoutPlayIdIsNotApplied()
        {
            var host = Host(out FakeHttp http);
            ExampleHost.SetUpGame(host.Injector);
            string p = Convert.ToBase64String(host.Get<GameCommandSerializer>().SerializePlay(new Play { Type = PlayType.StartGame }));
            // The same message object with playId "0" is delivered twice.
            string play = MiniJSON.Json.Serialize(new Dictionary<string, string> { { "ty", "Play" }, { "playId", "0" }, { "p", p } });

            foreach (string message in new[] { play, "{\"ty\":\"OpponentsGamestateInvalid\"}", play })
            {
                host.Get<HttpResponseCommandFactory>().Create(new Dictionary<string, object>
                    { { "ty", PvpResponseType.PVP_MESSAGES }, { "l", 1 }, { "m", new List<object> { message } } }).Execute();
            }

            // The notice without playId in between must not clear the record of applied play ids,
            // so the repeat is reported as a duplicate and not applied again.
            Assert.Equal(new[] { "HandleGameStateUpdated", "HandleOpponentGameStateInvalid", "HandleDuplicatePlayReceived" }, host.Calls);
        }
    }
}
