using System;
using System.Collections.Generic;
using System.Linq;
using BravoNor.Core.AI;
using BravoNor.Core.Data;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Records;
using BravoNor.Example;
using strange.extensions.injector.api;
using Xunit;

namespace BravoNor.Tests
{
    public class AiTests
    {
        /// <summary>
        /// One game as the example composes it (with the AI settings given), its board arranged
        /// before set-up, then started.
        /// </summary>
        class Game : TestGame
        {
            public readonly Table Table;

            public Game(ulong seed, ExampleAi ai, Action<ExampleData, NodeConfig> arrange = null) : base(seed, injector =>
            {
                ExampleHost.AddAiBindings(injector, ai);
                var data = (ExampleData)injector.binder.GetInstance<NodeDataService>();
                arrange?.Invoke(data, data.GetNode(ExampleData.NodeId));
            })
            {
                Table = new Table(Injector);
                Assert.True(Submit(new Play { Type = PlayType.StartGame }));
            }

            public bool Submit(Play play) => Process(play) == ServiceFailure.None;

            public int ActingPlayer() => Table.FindActingPlayer();

            public void AiActs(int playerId)
            {
                var runner = Get<PlayerBehaviorRunner>();
                runner.StartPlay(playerId);
                for (int i = 0; !runner.UpdatePlay(); i++)
                {
                    Assert.True(i < 100000);
                }
            }
        }

        /// <summary>
        /// The services the AI's actions call: each play goes through the game's table and, the same
        /// play, to a twin game that no AI looks at.
        /// </summary>
        class TwinPlays : TablePlays
        {
            public readonly Game Twin;
            public readonly List<PlayType> Made = new List<PlayType>();
            public readonly List<string> Refused = new List<string>();

            public TwinPlays(Game game, Game twin) : base(game.Table)
            {
                Twin = twin;
                Bind(game.Injector, this);
            }

            protected override bool Submit(Play play)
            {
                Made.Add(play.Type);
                bool accepted = Twin.Submit(play) & base.Submit(play);
                if (!accepted)
                {
                    Refused.Add(play.Type + " " + play.CardId);
                }
                return accepted;
            }
        }

        [Fact]
        public void AiPlaysBothSidesOfAWholeGameByValidPlaysAndItsSimulationsChangeNothing()
        {
            var ai = new ExampleAi { MaxScoredDepth = 0, MulliganThreshold = 1f };
            var game = new Game(16, ai);
            var plays = new TwinPlays(game, new Game(16, ai));

            for (int decisions = 0; decisions < 300 && !game.Get<GameStateUtils>().IsGameOver(); decisions++)
            {
                game.AiActs(game.ActingPlayer());
            }

            Assert.NotNull(game.Get<GameStateDataFactory>().CreateGameStateData().GetWinningPlayerGuid());
            Assert.Empty(plays.Refused);
            Assert.Contains(PlayType.Mulligan, plays.Made);
            Assert.Equal(2, plays.Made.Count(type => type == PlayType.EndMulligan));
            Assert.NotEmpty(game.Records<PlayCardToLanesRecord>());
            Assert.Contains(PlayType.SelectTarget, plays.Made);
            Assert.Contains(PlayType.PlaySuperblockCard, plays.Made);
            Assert.Contains(PlayType.EndTurn, plays.Made);
            Assert.Equal(Snapshot(plays.Twin), Snapshot(game));
        }

        /// <summary>
        /// The plants hero has 1 health and Boulder Blooms hold lanes 0-3; the zombies draw only
        /// Snorkel Shamblers, so the one play that kills is a Snorkel Shambler into the water lane.
        /// </summary>
        static void LethalInTheWaterLane(ExampleData data, NodeConfig node)
        {
            for (int lane = 0; lane < 4; lane++)
            {
                node.BoardConfig.LaneEntries[lane].Cards.Add(103);
            }
            node.PlayerConfig.Parameters.InitialHealth = 1;
            node.OpponentConfig.Parameters.InitialSunCount = 2;
            List<int> zombieDeck = data.GetDeck("zombie-deck").MainDeckCardIds;
            for (int i = 0; i < zombieDeck.Count; i++)
            {
                zombieDeck[i] = 205;
            }
        }

        /// <summary>The lethal board, both hands kept: the zombies' main phase waits.</summary>
        static Game LethalBoard(ExampleAi ai, Action<NodeConfig> arrange = null) =>
            HandsKept(ai, (data, node) => { LethalInTheWaterLane(data, node); arrange?.Invoke(node); });

        static Game HandsKept(ExampleAi ai, Action<ExampleData, NodeConfig> arrange)
        {
            var game = new Game(3, ai, arrange);
            Assert.True(game.Submit(new Play { Type = PlayType.EndMulligan, PlayerId = game.Plants }));
            Assert.True(game.Submit(new Play { Type = PlayType.EndMulligan, PlayerId = game.Zombies }));
            Assert.Equal(game.Zombies, game.ActingPlayer());
            return game;
        }

        static int LaneIndex(Game game, PlayCardToLanesRecord played) =>
            game.Get<EntityModel>().GetComponentByEntityId<Lane>(played.LaneIds[0]).CombatOrderIndex;

        [Fact]
        public void SimulateAndScorePlaysTheLethalCardAndLeavesTheGameAsItWas()
        {
            Game scored = LethalBoard(new ExampleAi());
            scored.AiActs(scored.Zombies);

            // The first candidate is lane 0; only a simulation played on through combat and scored sees the kill.
            PlayCardToLanesRecord played = scored.Records<PlayCardToLanesRecord>().Single();
            Assert.Equal(4, LaneIndex(scored, played));

            // The same play made without the AI leaves the same game: the simulations changed nothing.
            Game direct = LethalBoard(new ExampleAi());
            Assert.True(direct.Submit(new Play { Type = PlayType.PlayCard, PlayerId = direct.Zombies, CardId = played.CardId, Targets = { played.LaneIds[0] } }));
            Assert.Equal(Snapshot(direct), Snapshot(scored));
        }

        [Fact]
        public void ASimulationSeesItsOwnPlayersFaceDownCardsAndTheOpponentsAsPlaceholders()
        {
            // A Tank (4/5) of the zombies' lies face down in lane 2.
            Game game = HandsKept(new ExampleAi(), (data, node) => node.BoardConfig.LaneEntries[2].Cards.Add(203));
            Entity lane = game.Get<PlayableLocationEntityFinder>().FindLaneEntitiesInCombatOrder()[2];
            int tank = lane.GetComponent<Lane>().FighterIds.Single();
            game.Get<EntityModel>().GetEntityById(tank).AddComponent<FaceDown>();

            foreach (var (player, stats) in new[] { (game.Zombies, (4, 5)), (game.Plants, (2, 2)) })
            {
                IInjector simulation = game.Get<AiContext>().GetOrCreateSimulationInjector(player);
                game.Get<GameStateCopier>().CopyGameStateTo(simulation);
                Entity copy = simulation.binder.GetInstance<EntityModel>().GetEntityById(tank);
                Assert.Equal(stats, (copy.GetComponent<Attack>().AttackValue.BaseValue, copy.GetComponent<Health>().MaxHealth.BaseValue));
            }
        }

        [Fact]
        public void AiFallsBackToARandomPlayAndPlaysTheTurnsScriptedPlaysFirst()
        {
            // A negative depth: one valid play drawn with the game's own generator, no simulation.
            Game random = LethalBoard(new ExampleAi { MaxScoredDepth = -1 });
            ulong draws = random.Get<MtRandom>().GetCallCount();
            random.AiActs(random.Zombies);
            Assert.Single(random.Records<PlayCardToLanesRecord>());
            Assert.Equal(draws + 1, random.Get<MtRandom>().GetCallCount());

            // The turn's scripted play comes before the strategy, even into a blocked lane, and
            // then, ContinuePlaying being off, the turn ends though lethal is still there.
            Game scripted = LethalBoard(new ExampleAi { MaxScoredDepth = 0 }, node =>
            {
                var turn = new ScriptedTurnEventConfig { TurnNumber = 0 };
                turn.Plays.Add(new ScriptedPlayEventConfig { CardGuid = 205, LaneIndex = 1 });
                node.GameEvents.Add(turn);
            });
            scripted.AiActs(scripted.Zombies);
            scripted.AiActs(scripted.Zombies);
            Assert.Equal(1, LaneIndex(scripted, scripted.Records<PlayCardToLanesRecord>().Single()));
            Assert.Equal(scripted.Plants, scripted.ActingPlayer());
        }

        static string Snapshot(Game game) => TestGame.Dump(game.Get<EntityModel>(), game.Get<EffectCollection>(), game.Get<TriggeredEffectCollection>(),
            game.Get<SuperBlockEffectCollection>(), game.Get<History>(), game.Get<MtRandom>());
    }
}
