/*
 * Plays whole local games on the example host's composition and the shipped card data. The tests
 * cover card loading, board and event setup, the opening draw and mulligan, sun payment and
 * refusal reasons, target choice, turn and combat flow, superblocks and game-over results. Tests
 * that need a fixed order build their data with Arranged, which turns off shuffles, mulligans and
 * superblocks and presets cards per lane. Some add WithEvents as well. The data is wrapped in the
 * nested Game, and Start submits StartGame. Submit keeps the last failure; Refused also checks
 * that a refused play changed nothing it tracks; Waits asserts which blocker is on top and whose
 * turn it is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BravoNor.Core.Data;
using BravoNor.Core.Factories;
using BravoNor.Core.Serialization;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;
using BravoNor.Engine.Utilities;
using BravoNor.Example;
using Xunit;

namespace BravoNor.Tests
{
    /// <summary>
    /// A local game composed and set up as the example host does it (ExampleHost), on the
    /// shipped card data, driven through the services ServiceFactory gives for each play type.
    /// </summary>
    public class LocalGameTests
    {
        [Fact]
        public void CardDataLoadsIntoTemplatesAndMalformedJsonIsRefused()
        {
            var cards = new CardDataMapper();
            CardDataCopier copier = CardDataCopier.GetInstance();
            var loader = new CardDataLoaderAndMapper(JsonWrapper.GetInstance(), cards, copier);
            // The file is read from the test assembly's output directory.
            loader.LoadAndMapAllCards(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cards.json")));

            CardData sprout = cards.GetCardData(104);
            Assert.Equal(("Watchful Sprout", true), (sprout.PrefabName, sprout.IsFighter));
            // CardData holds only an entity id; the copier's backing entity is the template that
            // carries the components.
            Entity template = copier.GetBackingEntity(sprout.EntityId);
            Assert.Equal((104, 3), (Card.GetGuid(template), template.GetComponent<Health>().MaxHealth.BaseValue));
            // The template lists exactly one effect entity, and that entity is also a backing
            // entity in the copier.
            int ability = template.GetComponent<EffectEntities>().EntityIds.Single();
            Assert.True(copier.GetBackingEntity(ability).HasComponent<TurnStartTrigger>());

            // A top-level array and a truncated object are both refused with the same general
            // Exception and message.
            foreach (string malformed in new[] { "[{\"101\": {}}]", "{\"101\": " })
            {
                Assert.Equal("Card data is malformed.", Assert.Throws<Exception>(() => loader.LoadAndMapAllCards(malformed)).Message);
            }
        }

        [Fact]
        public void SetUpMakesPlayersLanesAndTheNodeEvents()
        {
            var game = new Game(WithEvents(Arranged()));

            Entity plants = game.Model.GetEntityById(game.Plants);
            Assert.Equal(("plants-player", "plant-hero"), (Player.GetGuidFromEntity(plants), PlayerUtils.GetHeroIdFromPlayer(plants)));
            // StartGame has not been submitted, so nothing is drawn yet: the whole 20-card deck
            // remains, the hand is empty, and sun is 1.
            Assert.Equal((20, 20, 0, 1), (game.Health(game.Plants), game.Deck(game.Plants).Count, game.Hand(game.Plants).Count, game.Sun(game.Plants)));

            // The Null entry makes no lane but keeps its index; with fewer lanes than entries no preset card is placed.
            Assert.Equal(new[] { 0, 2, 3, 4 }, game.Lanes().Select(LaneUtils.GetCombatOrderIndex));
            Assert.Empty(game.Lanes().SelectMany(lane => lane.GetComponent<Lane>().FighterIds));

            // Each node event becomes an entity with its own component: the turn-1 script with one
            // play of 202, the forced superblock for turn 2, the move of 103, and board ability
            // 204 as a card.
            var scripted = game.Find<OrderedScriptedPlays>().Single().GetComponent<OrderedScriptedPlays>();
            Assert.Equal(1, scripted.TurnNumber);
            Assert.Equal(202, game.Model.GetEntityById(scripted.ScriptedPlayEntities.Single()).GetComponent<ScriptedPlay>().CardGuid);
            var forced = game.Find<ForcedSuperblock>().Single().GetComponent<ForcedSuperblock>();
            Assert.Equal((2, 152, typeof(Plants)), (forced.TurnNumber, forced.CardToDrawId, forced.FactionType));
            Assert.Equal(103, game.Find<MoveCardToTopOfDeck>().Single().GetComponent<MoveCardToTopOfDeck>().CardGuid);
            Assert.Equal(204, Card.GetGuid(game.Find<BoardAbility>().Single()));
            // The forced draw sets the zombies' superpower pool order to exactly 253.
            Entity zombiePowers = PlayerUtils.GetSuperpowerPoolEntityFromPlayer(game.Model.GetEntityById(game.Zombies), game.Model);
            Assert.Equal(new[] { 253 }, zombiePowers.GetComponent<DrawOrder>().CardIds);

            var initializer = game.Get<GameInitializerService>();
            bool failed = false;
            initializer.OnFailure = () => failed = true;
            // An unknown node is reported through OnFailure without throwing, and the flag records
            // the callback.
            initializer.InitializeGame(new PlayerSelectionData { PlayerId = "a" }, new PlayerSelectionData { PlayerId = "b" }, "no-such-node");
            Assert.True(failed);
        }

        [Fact]
        public void StartDrawsHandsAndWaitsOnTheMulliganOrTheFirstMainPhase()
        {
            var game = new Game(new ExampleData()).Start();
            // Both players drew 4 of their 20 cards.
            Assert.IsType<MulliganPhaseBlockingEffect>(game.Effects.Peek());
            foreach (int player in new[] { game.Plants, game.Zombies })
            {
                Assert.Equal((4, 16), (game.Hand(player).Count, game.Deck(player).Count));
            }
            List<int> configured = new ExampleData().GetDeck("plant-deck").MainDeckCardIds;
            // With the default data, the hand is not the first four deck entries, so the deck was
            // reordered before the draw.
            Assert.NotEqual(configured.Take(4), game.Hand(game.Plants).Select(game.Guid));

            // No one may mulligan: the zombies' main phase waits; the node's events have acted.
            game = new Game(WithEvents(Arranged())).Start();
            game.Waits<MainPhaseBlockingEffect>(game.Zombies);
            // The node's events have acted: 103 is on top of the plants' deck, and 253 is in the
            // zombies' hand.
            Assert.Equal(103, game.Deck(game.Plants)[0].Guid);
            Assert.Contains(253, game.Hand(game.Zombies).Select(game.Guid));
        }

        [Fact]
        public void MulliganReplacesACardAndEachPlayerEndsIt()
        {
            var game = new Game(new ExampleData()).Start();
            int card = game.Get<MulliganCardFinder>().FindMulliganCards(game.Plants)[0];

            // The mulliganed card goes back into the deck, and a replacement keeps the hand at 4.
            Assert.True(game.Submit(PlayType.Mulligan, game.Plants, card));
            Assert.Equal((4, false), (game.Hand(game.Plants).Count, game.Hand(game.Plants).Contains(card)));
            Assert.Contains(game.Deck(game.Plants), entry => entry.EntityId == card);
            game.Refused(ServiceFailure.InvalidMulligan, PlayType.Mulligan, game.Plants, card);
            game.Refused(ServiceFailure.MulliganNotYours, PlayType.Mulligan, game.Zombies, game.Hand(game.Plants)[0]);

            // The mulligan blocker stays until both players end; a second end by the plants is
            // refused.
            Assert.True(game.Submit(PlayType.EndMulligan, game.Plants));
            Assert.IsType<MulliganPhaseBlockingEffect>(game.Effects.Peek());
            game.Refused(ServiceFailure.MulliganCardRequired, PlayType.EndMulligan, game.Plants);
            Assert.True(game.Submit(PlayType.EndMulligan, game.Zombies));
            game.Waits<MainPhaseBlockingEffect>(game.Zombies);
        }

        [Fact]
        public void PlaysPaySunAndInvalidPlaysAreRefusedWithTheirReason()
        {
            ExampleData data = Arranged();
            data.GetDeck("plant-deck").MainDeckCardIds.InsertRange(0, new[] { 110, 120, 101 });
            data.GetDeck("zombie-deck").MainDeckCardIds.InsertRange(0, new[] { 201, 220, 210, 203, 220 });
            // With 3 sun, 5 drawn cards and no shuffle, the zombies' hand is exactly the five
            // cards inserted at the front of their deck.
            Node(data).PlayerConfig.Parameters.InitialSunCount = Node(data).OpponentConfig.Parameters.InitialSunCount = 3;
            Node(data).PlayerConfig.Parameters.InitialCardsToDrawFromDeck = Node(data).OpponentConfig.Parameters.InitialCardsToDrawFromDeck = 5;
            var game = new Game(data).Start();
            int shambler = game.InHand(game.Zombies, 201), street = game.InHand(game.Zombies, 220), tank = game.InHand(game.Zombies, 203);

            game.Refused(ServiceFailure.InvalidPlayerTurn, PlayType.PlayCard, game.Plants, game.InHand(game.Plants, 101), game.LaneId(1));
            // The asserts rely on lane 4 being water, lane 0 refusing 220 as a target, and 210
            // being unplayable in this zone.
            game.Refused(ServiceFailure.NonAquaticInWater, PlayType.PlayCard, game.Zombies, shambler, game.LaneId(4));
            game.Refused(ServiceFailure.InvalidCardTarget, PlayType.PlayCard, game.Zombies, street, game.LaneId(0));
            game.Refused(ServiceFailure.InvalidZoneForCard, PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 210), game.LaneId(1));
            // The tank fails only on sun. The shambler and the street then use up all 3, as the
            // later Sun of 0 shows.
            game.Refused(ServiceFailure.InvalidSun, PlayType.PlayCard, game.Zombies, tank, game.LaneId(1));

            Assert.True(game.Submit(PlayType.PlayCard, game.Zombies, shambler, game.LaneId(1)));
            Assert.Equal(new[] { shambler }, game.Lane(1).FighterIds);
            Assert.True(game.Submit(PlayType.PlayCard, game.Zombies, street, game.LaneId(2)));
            // An environment goes to the lane's EnvironmentId, not to its fighters.
            Assert.Equal(street, game.Lane(2).EnvironmentId);
            Assert.Equal(0, game.Sun(game.Zombies));
            game.Waits<MainPhaseBlockingEffect>(game.Zombies);

            Assert.True(game.Submit(PlayType.EndTurn, game.Zombies));
            // This plant card targets the shambler's entity rather than a lane, and lane 1 ends up
            // empty.
            Assert.True(game.Submit(PlayType.PlayCard, game.Plants, game.InHand(game.Plants, 110), shambler));
            Assert.Empty(game.Lane(1).FighterIds);
            int glade = game.InHand(game.Plants, 120);
            Assert.True(game.Submit(PlayType.PlayCard, game.Plants, glade, game.LaneId(2)));
            // The glade replaces the street as lane 2's environment.
            Assert.Equal(glade, game.Lane(2).EnvironmentId);
            Assert.Equal(0, game.Sun(game.Plants));

            // In the surprise phase a fighter needs the permission; with it, the reason is the sun.
            Assert.True(game.Submit(PlayType.EndTurn, game.Plants));
            game.Refused(ServiceFailure.InvalidZoneForCard, PlayType.PlayCard, game.Zombies, tank, game.LaneId(3));
            game.Model.GetEntityById(game.Zombies).AddComponent<CanPlayFighterInSurprisePhase>();
            game.Refused(ServiceFailure.InvalidSun, PlayType.PlayCard, game.Zombies, tank, game.LaneId(3));

            // Where environments cancel out, the new one and the one it meets both go, and the lane has none.
            game.Lane(2).CancelsEnvironmentOnPlay = true;
            Assert.True(game.Submit(PlayType.EndSurpriseTurn, game.Zombies));
            Assert.True(game.Submit(PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 220), game.LaneId(2)));
            Assert.Equal(-1, game.Lane(2).EnvironmentId);
        }

        /// <summary>
        /// Lane 0 holds 104 and 202, and lane 1 holds 201. The first target is chosen by the
        /// player. After a round, the target is picked at random from the two zombie fighters.
        /// </summary>
        [Fact]
        public void AbilityTargetIsSelectedOrPickedAtRandom()
        {
            // A Watchful Sprout asks its player at each turn start for a zombie fighter to hit.
            var game = new Game(Arranged(new[] { 104, 202 }, new[] { 201 })).Start();
            game.Waits<ChooseTargetBlockingEffect>(game.Plants);
            int brute = game.Lane(0).GetFrontFighterForPlayer(game.Zombies), shambler = game.Lane(1).FighterIds.Single();

            game.Refused(ServiceFailure.NotPlayersTurn, PlayType.SelectTarget, game.Zombies, -1, shambler);
            // The plants hero is not a valid target, so the refusal names the target rather than
            // the turn.
            game.Refused(ServiceFailure.InvalidTarget, PlayType.SelectTarget, game.Plants, -1, game.Plants);
            Assert.True(game.Submit(PlayType.SelectTarget, game.Plants, -1, shambler));
            Assert.Equal(1, game.Health(shambler));

            game.EndRound();
            game.Waits<ChooseTargetBlockingEffect>(game.Plants);
            int damageBefore = game.Records<DamageRecord>().Count();
            Assert.True(game.Submit(PlayType.SelectRandomTarget, game.Plants));
            // Exactly one damage record is added, and its target is one of the two zombie
            // fighters.
            Assert.Contains(game.Records<DamageRecord>().Skip(damageBefore).Single().TargetId, new[] { brute, shambler });
        }

        [Fact]
        public void EndingTheTurnRunsTheOtherPhasesCombatAndTheNextTurn()
        {
            // A Drummer hits the plants hero at each turn start; Sprout Guards face a Shambler and a Brute.
            var game = new Game(Arranged(new[] { 204 }, new[] { 201, 101 }, new[] { 202, 101 }, new[] { 201 })).Start();
            // The hero is at 19 after the first turn start.
            Assert.Equal(19, game.Health(game.Plants));
            int guard = game.Lane(2).GetFrontFighterForPlayer(game.Plants);

            Assert.True(game.Submit(PlayType.EndTurn, game.Zombies));
            game.Waits<MainPhaseBlockingEffect>(game.Plants);
            Assert.True(game.Submit(PlayType.EndTurn, game.Plants));
            game.Waits<SurprisePhaseBlockingEffect>(game.Zombies);
            // EndTurn is not a surprise-phase play; EndSurpriseTurn is what ends that phase.
            game.Refused(ServiceFailure.InvalidGameState, PlayType.EndTurn, game.Zombies);
            Assert.True(game.Submit(PlayType.EndSurpriseTurn, game.Zombies));

            // One combat start per lane, five in all.
            Assert.Equal(5, game.Records<LaneCombatStartRecord>().Count());
            Assert.Equal(new[] { 1 }, game.Lane(1).FighterIds.Select(game.Health).Distinct());
            Assert.DoesNotContain(guard, game.Lane(2).FighterIds);
            Assert.Equal(20 - 1 - 2 - 1, game.Health(game.Plants));
            Assert.Equal(1, game.Get<TurnCountGetter>().GetTurnCount());
            // Sun starts at 1 and rises each round: 2 for the zombies after the first round and,
            // further on, 3 for the plants after the second.
            Assert.Equal((2, 6), (game.Sun(game.Zombies), game.Hand(game.Zombies).Count));
            game.Waits<MainPhaseBlockingEffect>(game.Zombies);

            game.EndRound();
            Assert.Equal(3, game.Sun(game.Plants));
        }

        [Fact]
        public void SuperblockDrawsASuperpowerThatIsPlayedOrKept()
        {
            // Three Shamblers hit the plants hero, whose meter fills in two or three hits.
            ExampleData data = Arranged(new int[0], new[] { 201 }, new[] { 201 }, new[] { 201 });
            Node(data).PlayerConfig.Parameters.SuperBlockHealthThreshold = 20;
            Node(data).PlayerConfig.Parameters.InitialCardsToDrawFromSuperpowerPool = 0;
            data.GetHero("plant-hero").SuperpowerCardIds.Remove(153);
            var game = new Game(data).Start();

            game.EndRound();
            // EndRound stops as soon as a superblock blocker is on top, which leaves the rest of
            // the round to later plays.
            var block = game.Waits<SuperblockPhaseBlockingEffect>(game.Plants);
            Assert.Single(game.Records<BlockRecord>());
            Assert.Contains(block.DrawnCardId, game.Hand(game.Plants));
            // The first valid superblock play supplies the targets, so the test needs no lane ids.
            Play play = game.Get<GameStateUtils>().GetValidPlaysForSuperblock(game.Plants)[0];
            Assert.True(game.Submit(PlayType.PlaySuperblockCard, game.Plants, block.DrawnCardId, play.Targets.ToArray()));
            Assert.Single(game.Records<PlaySuperblockRecord>());
            Assert.DoesNotContain(block.DrawnCardId, game.Hand(game.Plants));

            game.EndRound();
            block = game.Waits<SuperblockPhaseBlockingEffect>(game.Plants);
            game.Refused(ServiceFailure.NotPlayersTurn, PlayType.EndSuperblock, game.Zombies);
            // Ending the superblock keeps the drawn card in hand and records a keep rather than a
            // play.
            Assert.True(game.Submit(PlayType.EndSuperblock, game.Plants));
            Assert.Single(game.Records<KeepSuperblockRecord>());
            Assert.Contains(block.DrawnCardId, game.Hand(game.Plants));
        }

        [Fact]
        public void ForcedEndConcessionAndLossesNameTheWinner()
        {
            var game = new Game(Arranged()).Start();
            // ForceEndTurn ends the zombies' main phase like EndTurn does, and the plants' main
            // phase then waits.
            Assert.True(game.Submit(PlayType.ForceEndTurn, game.Zombies));
            game.Waits<MainPhaseBlockingEffect>(game.Plants);
            Assert.True(game.Submit(PlayType.Concede, game.Plants));
            Assert.Equal((GameOverState.Concession, "zombies-player"), game.Result());
            game.Refused(ServiceFailure.CannotConcedeGameOver, PlayType.Concede, game.Zombies);

            ExampleData data = Arranged(new int[0], new[] { 201 });
            // With 1 health, the plants hero does not survive the shambler's round.
            Node(data).PlayerConfig.Parameters.InitialHealth = 1;
            game = new Game(data).Start();
            game.EndRound();
            Assert.Equal((GameOverState.Loss, "zombies-player"), game.Result());

            data = Arranged();
            // Only the zombie deck's first four cards remain, and the opening draw takes them; the
            // plants win after one round.
            data.GetDeck("zombie-deck").MainDeckCardIds.RemoveRange(4, 16);
            game = new Game(data).Start();
            game.EndRound();
            Assert.Equal((GameOverState.Loss, "plants-player"), game.Result());
        }

        /// <summary>
        /// The example's data with both decks unshuffled, no mulligan and no superblock, and the
        /// given cards preset in the lanes (owned by their faction).
        /// </summary>
        private static ExampleData Arranged(params int[][] lanes)
        {
            var data = new ExampleData();
            foreach (PlayerParameters side in new[] { Node(data).PlayerConfig.Parameters, Node(data).OpponentConfig.Parameters })
            {
                side.ShuffleDeckAtStartOfGame = side.MulliganAtStartOfGame = false;
                side.SuperBlockHealthThreshold = 0;
            }
            // Entry i gets lanes[i]; lanes beyond the given arrays keep the example data's cards.
            for (int lane = 0; lane < lanes.Length; lane++)
            {
                Node(data).BoardConfig.LaneEntries[lane].Cards.AddRange(lanes[lane]);
            }
            return data;
        }

        private static NodeConfig Node(ExampleData data) => data.GetNode(ExampleData.NodeId);

        /// <summary>
        /// Lane 1 of the node becomes a Null entry, and the node gets one event of each kind.
        /// </summary>
        private static ExampleData WithEvents(ExampleData data)
        {
            NodeConfig node = Node(data);
            node.BoardConfig.LaneEntries[1].LaneType = LaneType.Null;
            node.BoardConfig.LaneEntries[2].Cards.Add(201);
            node.BoardConfig.LaneEntries[4].Cards.Add(105);
            node.BoardConfig.BoardAbilities.Add(204);
            // The start test checks the effect of these events: 103 on the plants' deck top, 253
            // in the zombies' hand, and the zombies' main phase waiting.
            node.GameEvents.AddRange(new GameEventConfig[]
            {
                new ScriptedTurnEventConfig { TurnNumber = 1, Plays = { new ScriptedPlayEventConfig { CardGuid = 202, LaneIndex = 3 } } },
                new ForceSuperpowerDrawConfig { PlayerFaction = FactionType.Zombies, CardIds = { 253 } },
                new SuperblockEventConfig { TurnNumber = 2, CardToDrawId = 152, Faction = FactionType.Plants },
                new MoveCardToTopOfDeckConfig { TurnNumber = 0, CardGuid = 103, PlayerFaction = FactionType.Plants },
            });
            return data;
        }

        /// <summary>
        /// One local game composed and set up as the example host does it, with the test's data.
        /// </summary>
        private class Game : TestGame
        {
            public readonly EffectCollection Effects;
            /// <summary>
            /// Holds the last Submit's answer, so Refused can compare the reason.
            /// </summary>
            public ServiceFailure Failure;

            public Game(ExampleData data) : base(1, injector => UseData(injector, data))
            {
                Effects = Get<EffectCollection>();
            }

            public Game Start()
            {
                Assert.True(Submit(PlayType.StartGame, -1));
                return this;
            }

            public bool Submit(PlayType type, int playerId, int cardId = -1, params int[] targets)
            {
                ServiceFailure? answer = Process(type, playerId, cardId, targets);
                // When Process gives null, Failure becomes None but Submit returns false, because
                // a null ServiceFailure? never equals None.
                Failure = answer ?? ServiceFailure.None;
                return answer == ServiceFailure.None;
            }

            /// <summary>
            /// The play is refused for the reason given, and hands, sun, lanes, history and the
            /// waiting effect are as they were.
            /// </summary>
            public void Refused(ServiceFailure reason, PlayType type, int playerId, int cardId = -1, params int[] targets)
            {
                Effect top = Effects.Peek();
                string before = Snapshot();
                Assert.False(Submit(type, playerId, cardId, targets));
                Assert.Equal(reason, Failure);
                Assert.Same(top, Effects.Peek());
                Assert.Equal(before, Snapshot());
            }

            /// <summary>
            /// The -1 marks where hand ids end and the sun and record counts begin, so a value
            /// moving between those parts changes the text. Decks and health are not part of the
            /// snapshot.
            /// </summary>
            private string Snapshot() => string.Join(",", Hand(Plants).Concat(Hand(Zombies))
                .Concat(new[] { -1, Sun(Plants), Sun(Zombies), Get<History>().Records.Count })
                .Concat(Lanes().SelectMany(lane => lane.GetComponent<Lane>().FighterIds)));

            public T Waits<T>(int playerId) where T : Effect
            {
                // The typed effect is returned for further checks, such as a superblock's
                // DrawnCardId.
                var top = Assert.IsType<T>(Effects.Peek());
                Assert.Equal(playerId, top.PlayerId);
                return top;
            }

            /// <summary>
            /// Ends the zombies' and the plants' main phases and the surprise phase, unless a
            /// superblock waits.
            /// </summary>
            public void EndRound()
            {
                foreach (var (type, player) in new[] { (PlayType.EndTurn, Zombies), (PlayType.EndTurn, Plants), (PlayType.EndSurpriseTurn, Zombies) })
                {
                    // The check comes before each play, so the round can stop in the middle.
                    if (Effects.Peek() is SuperblockPhaseBlockingEffect)
                    {
                        return;
                    }
                    Assert.True(Submit(type, player), type + " refused: " + Failure);
                }
            }

            public List<Entity> Find<T>() => Get<EntityFinder>().FindEntities(new HasComponentQuery(typeof(T)));

            public (GameOverState, string) Result()
            {
                // Fails unless the game is over, then reads the end state and the winner's player
                // guid from fresh state data.
                Assert.True(Get<GameStateUtils>().IsGameOver());
                GameStateData state = Get<GameStateDataFactory>().CreateGameStateData();
                return (state.EndState, state.GetWinningPlayerGuid());
            }
        }
    }
}
