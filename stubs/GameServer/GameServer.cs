// Stands in for the game's matchmaking and PvP server, which is not part of this repository. It answers the
// multiplayer client's POSTs on loopback (paths "/" + MpCompleteUrl name, JSON bodies whose values are strings):
// it pairs queued players, gives each game's initial state built with this library's own set-up and
// serialization, and relays each player's plays into the opponent's messages in order. Polls are held open
// until there is news or the hold time passes. A test can tell it how to answer a player's next request to an
// endpoint (Answer, Fail).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Example;
using BravoNor.Matchmaking;
using BravoNor.Multiplayer.Config;
using BravoNor.Multiplayer.Networking;
using strange.extensions.injector.api;

namespace BravoNor.StandIn
{
    public class GameServer
    {
        /// <summary>
        /// A player from the time it asks for a match: paired when it has a ticket (its game id), then in a game.
        /// </summary>
        private class Seat
        {
            public PlayerSelectionData Player;
            public string SelectionData;
            public string Target;
            public string Ticket;
            public string InitialState;
            public Seat Opponent;
            public readonly List<string> Messages = new List<string>();
        }

        private readonly object Lock = new object();
        private readonly Dictionary<string, Seat> Waiting = new Dictionary<string, Seat>();
        private readonly Dictionary<string, Seat> Seats = new Dictionary<string, Seat>();
        private readonly Dictionary<string, Queue<(int, string)>> Told = new Dictionary<string, Queue<(int, string)>>();
        private readonly ExampleData Data = new ExampleData();
        private readonly ISerializationPlatform Platform = new ModelSerializationPlatform(GameTypeModel.Create());
        private readonly PlayerSelectionDataSerializer SelectionSerializer = PlayerSelectionDataSerializer.GetInstance();
        private readonly int HoldMilliseconds;
        private readonly ulong Seed;
        private HttpListener Listener;
        private Thread ListenThread;
        private int Handling;
        private int Games;
        private bool Stopped;

        /// <param name="holdMilliseconds">How long a match poll or a message poll is held open when there is no news.</param>
        /// <param name="seed">The seed of each game's random generator.</param>
        public GameServer(int holdMilliseconds = 2000, ulong seed = 1)
        {
            HoldMilliseconds = holdMilliseconds;
            Seed = seed;
        }

        public void Start(int port)
        {
            Listener = new HttpListener();
            Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Listener.Start();
            ListenThread = new Thread(Listen) { IsBackground = true };
            ListenThread.Start();
        }

        /// <summary>
        /// Stops listening, lets held polls go and waits (briefly) for the requests being answered.
        /// </summary>
        public void Stop()
        {
            lock (Lock)
            {
                Stopped = true;
                Monitor.PulseAll(Lock);
            }
            Listener.Close();
            ListenThread.Join();
            SpinWait.SpinUntil(() => Volatile.Read(ref Handling) == 0, 2000);
        }

        /// <summary>
        /// The player's next request to this endpoint is answered with {"ty": type} and has no other effect.
        /// </summary>
        public void Answer(string playerId, MpCompleteUrl url, string type)
        {
            Tell(playerId, url, Reply((PvPDataKey.Type, type)));
        }

        /// <summary>
        /// The player's next request to this endpoint gets this HTTP status with an error body, and has no other effect.
        /// </summary>
        public void Fail(string playerId, MpCompleteUrl url, int status, int errorCode = 0)
        {
            Tell(playerId, url, Error(status, errorCode, "Told to fail"));
        }

        private void Tell(string playerId, MpCompleteUrl url, (int, string) answer)
        {
            lock (Lock)
            {
                string key = playerId + MultiplayerUrlFactory.GetPath(url);
                if (!Told.ContainsKey(key))
                {
                    Told[key] = new Queue<(int, string)>();
                }
                Told[key].Enqueue(answer);
            }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Interlocked.Increment(ref Handling);
                new Thread(() => Handle(context)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                (int status, string reply) = Respond(context.Request.Url.AbsolutePath, body,
                    context.Request.Headers[WebRequestFactory.AuthTokenHeader]);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The caller went away, or the server stopped.
            }
            finally
            {
                Interlocked.Decrement(ref Handling);
            }
        }

        private (int, string) Respond(string path, string body, string authorization)
        {
            MpCompleteUrl url;
            if (!Enum.TryParse(path.TrimStart('/'), out url))
            {
                return Error(404, 404, "No such endpoint: " + path);
            }
            var request = MiniJSON.Json.Deserialize(body) as Dictionary<string, object> ?? new Dictionary<string, object>();
            lock (Lock)
            {
                try
                {
                    string caller = FindCaller(request, authorization);
                    Queue<(int, string)> told;
                    if (caller != null && Told.TryGetValue(caller + path, out told) && told.Count > 0)
                    {
                        return told.Dequeue();
                    }
                    return Respond(url, request, body, caller);
                }
                catch (Exception e)
                {
                    return Error(400, 400, e.Message);
                }
            }
        }

        private (int, string) Respond(MpCompleteUrl url, Dictionary<string, object> request, string body, string caller)
        {
            Seat seat;
            switch (url)
            {
                case MpCompleteUrl.MatchMaking:
                case MpCompleteUrl.CreateChallenge:
                    PlayerSelectionData player = ReadSelectionData(request);
                    if (Data.GetDeck(player.DeckId) == null || Data.GetHero(player.HeroId) == null)
                    {
                        return Reply((PvPDataKey.Type, PvpResponseType.INVALID_DECK));
                    }
                    seat = new Seat
                    {
                        Player = player,
                        SelectionData = Text(request, PvPDataKey.SelectionData),
                        Target = Text(request, PvPDataKey.OtherPlayerId)
                    };
                    Waiting[player.PlayerId] = seat;
                    Pair(seat);
                    return AwaitMatch(seat, PvpResponseType.WAITING_FOR_MATCH);
                case MpCompleteUrl.MatchPoll:
                    return Waiting.TryGetValue(caller, out seat)
                        ? AwaitMatch(seat, PvpResponseType.REPOLL_FOR_MATCH) : Reply((PvPDataKey.Type, PvpResponseType.MATCH_FAILED));
                case MpCompleteUrl.CancelMatchMaking:
                    if (caller != null && Waiting.TryGetValue(caller, out seat) && seat.Ticket == null)
                    {
                        Waiting.Remove(caller);
                    }
                    return (200, "{}");
                case MpCompleteUrl.ImHere:
                    seat = Seats[Text(request, PvPDataKey.GameId)];
                    Waiting.Remove(seat.Player.PlayerId);
                    return Reply((PvPDataKey.Type, PvpResponseType.MATCH_READY), (PvPDataKey.GameId, seat.Ticket),
                        (PvPDataKey.SelectionData, seat.Opponent.SelectionData));
                case MpCompleteUrl.InitGame:
                    return (200, Seats[Text(request, PvPDataKey.GameId)].InitialState);
                case MpCompleteUrl.PvPPlay:
                    Seats[Text(request, PvPDataKey.GameId)].Opponent.Messages.Add(body);
                    Monitor.PulseAll(Lock);
                    return Reply((PvPDataKey.Type, PvpResponseType.PLAY_RESPONSE));
                case MpCompleteUrl.PvPPoll:
                    seat = Seats[Text(request, PvPDataKey.GameId)];
                    int last = int.Parse(Text(request, PvPDataKey.LastMessageId));
                    Hold(() => seat.Messages.Count > last);
                    return Reply((PvPDataKey.Type, PvpResponseType.PVP_MESSAGES), (PvPDataKey.Messages, seat.Messages.Skip(last).ToList()),
                        (PvPDataKey.LastMessageId, seat.Messages.Count));
                default:
                    return Error(404, 404, "No such endpoint: " + url);
            }
        }

        /// <summary>
        /// Game requests name their seat by ticket; matchmaking requests carry the player's selection data;
        /// a cancel carries only the sign-in token (the player id).
        /// </summary>
        private string FindCaller(Dictionary<string, object> request, string authorization)
        {
            Seat seat;
            if (Text(request, PvPDataKey.GameId) != null && Seats.TryGetValue(Text(request, PvPDataKey.GameId), out seat))
            {
                return seat.Player.PlayerId;
            }
            if (Text(request, PvPDataKey.SelectionData) != null)
            {
                return ReadSelectionData(request).PlayerId;
            }
            return authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
        }

        private PlayerSelectionData ReadSelectionData(Dictionary<string, object> request)
        {
            return SelectionSerializer.Deserialize(Text(request, PvPDataKey.SelectionData));
        }

        /// <summary>
        /// Two waiting players of opposite factions, each open to anyone or challenging the other, make a game.
        /// </summary>
        private void Pair(Seat seat)
        {
            foreach (Seat other in Waiting.Values)
            {
                if (other != seat && other.Ticket == null && other.Player.Faction != seat.Player.Faction
                    && (seat.Target == null || seat.Target == other.Player.PlayerId)
                    && (other.Target == null || other.Target == seat.Player.PlayerId))
                {
                    StartGame(seat.Player.Faction == FactionType.Plants ? seat : other, seat.Player.Faction == FactionType.Plants ? other : seat);
                    return;
                }
            }
        }

        /// <summary>
        /// Sets the game up as a local game is set up (the plants player first, on the example's node) and keeps
        /// its model and random generator's state, serialized, as both seats' initial state.
        /// </summary>
        private void StartGame(Seat plants, Seat zombies)
        {
            IInjector game = ExampleHost.ComposeGame(Seed);
            game.binder.GetInstance<GameInitializerService>().InitializeGame(plants.Player, zombies.Player, ExampleData.NodeId);
            MtRandom rng = game.binder.GetInstance<MtRandom>();
            var rngSeedData = new RngSeedData { Seed = rng.GetSeed(), Calls = rng.GetCallCount() };
            (int, string) state = Reply((PvPDataKey.Type, PvpResponseType.GAME_INIT),
                (GameInitResponse.ENTITY_MODEL_KEY, Convert.ToBase64String(Platform.Serialize(game.binder.GetInstance<EntityModel>()))),
                (GameInitResponse.RNG_SEED_DATA_KEY, Convert.ToBase64String(Platform.Serialize(rngSeedData))));
            Games++;
            foreach (Seat seat in new[] { plants, zombies })
            {
                seat.Ticket = "game" + Games + "-" + seat.Player.PlayerId;
                seat.InitialState = state.Item2;
                Seats[seat.Ticket] = seat;
            }
            plants.Opponent = zombies;
            zombies.Opponent = plants;
            Monitor.PulseAll(Lock);
        }

        private (int, string) AwaitMatch(Seat seat, string waitType)
        {
            Hold(() => seat.Ticket != null);
            return seat.Ticket != null
                ? Reply((PvPDataKey.Type, PvpResponseType.JOIN_MATCH), (PvPDataKey.GameId, seat.Ticket))
                : Reply((PvPDataKey.Type, waitType));
        }

        /// <summary>
        /// Waits, with the lock released, until the condition holds, the hold time passes or the server stops.
        /// </summary>
        private void Hold(Func<bool> condition)
        {
            Stopwatch held = Stopwatch.StartNew();
            while (!condition() && !Stopped && held.ElapsedMilliseconds < HoldMilliseconds)
            {
                Monitor.Wait(Lock, (int)Math.Max(1, HoldMilliseconds - held.ElapsedMilliseconds));
            }
        }

        private static string Text(Dictionary<string, object> request, string key)
        {
            object value;
            return request.TryGetValue(key, out value) ? value as string : null;
        }

        private static (int, string) Reply(params (string Key, object Value)[] fields)
        {
            return (200, MiniJSON.Json.Serialize(fields.ToDictionary(field => field.Key, field => field.Value)));
        }

        private static (int, string) Error(int status, int errorCode, string detail)
        {
            return (status, Reply((nameof(ServerErrorResponseDto.ErrorCode), errorCode),
                (nameof(ServerErrorResponseDto.ErrorDetail), detail)).Item2);
        }
    }
}
