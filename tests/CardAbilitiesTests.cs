using System.Collections.Generic;
using System.Linq;
using BravoNor.Core.Data;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Records;
using BravoNor.Example;
using Xunit;

namespace BravoNor.Tests
{
    /// <summary>
    /// The abilities of Harvest Rite (111), Restless Graves (211) and Grove Warden (106), played
    /// through the services in a game on the example's data.
    /// </summary>
    public class CardAbilitiesTests
    {
        [Fact]
        public void PlayedTricksMakeEveryKindOfEffect()
        {
            // Lanes: 0 (high ground) Sprout Guard, 1 Tank and Vine Brawler, 2 Brute; 3 and 4 (water) empty.
            var game = new Game(new[] { 211 }, new[] { 111 }, new[] { 101 }, new[] { 203, 102 }, new[] { 202 });
            int guard = game.Fighter(0, game.Plants), tank = game.Fighter(1, game.Zombies), brute = game.Fighter(2, game.Zombies);
            Entity zombies = game.Model.GetEntityById(game.Zombies), plants = game.Model.GetEntityById(game.Plants);
            int zombieDeck = game.Deck(game.Zombies).Count, zombiePowers = game.Powers(zombies).Count;

            // Harvest Rite on the Brute.
            game.Submit(PlayType.EndTurn, game.Zombies);
            int rite = game.InHand(game.Plants, 111);
            game.Submit(PlayType.PlayCard, game.Plants, rite, brute);
            Assert.Equal((201, brute), (game.Guid(brute), game.Fighter(2, game.Zombies)));
            Assert.Equal(105, game.Guid(game.Fighter(4, game.Plants)));
            DamageRecord hit = game.Records<DamageRecord>().Single();
            Assert.Equal((rite, game.Zombies, 2), (hit.SourceId, hit.TargetId, hit.DamageAmount));
            // The card put on top of the deck is drawn, then one of the sprout subset.
            Assert.Equal(new[] { 103, 105 }, game.Hand(game.Plants).Select(game.Guid).TakeLast(2));
            Assert.Equal(10 - 4 + 1, game.Sun(game.Plants));
            Assert.Equal(1, plants.GetComponent<SuperBlocker>().MeterValue);
            int discarded = game.Records<DiscardFromDeckRecord>().Single().TargetId;
            int power = game.Records<DiscardSuperpowerCardRecord>().Single().CardId;
            Assert.Equal((zombieDeck - 1, zombiePowers - 1), (game.Deck(game.Zombies).Count, game.Powers(zombies).Count));
            Assert.Equal(new[] { discarded, power }, PlayerUtils.GetDiscardPileFromPlayer(zombies, game.Model).CardIds);

            // Restless Graves in the surprise phase, on the Tank.
            game.Submit(PlayType.EndTurn, game.Plants);
            game.Submit(PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 211), tank);
            Assert.Equal(game.LaneId(0), game.Records<CardMoveRecord>().Single().LaneId);
            Assert.Equal((tank, tank), (game.Fighter(0, game.Zombies), game.Records<ExtraAttackRecord>().Single().TargetId));
            // The weakest plant is destroyed, and the state checks discard it before the extra attack,
            // which then hits the hero.
            Assert.Contains(guard, PlayerUtils.GetDiscardPileFromPlayer(plants, game.Model).CardIds);
            Assert.Equal(20 - 4, game.Health(game.Plants));
            Assert.Equal(205, game.Guid(game.Fighter(4, game.Zombies)));
            // The weakest zombie, the shambler that was a Brute, is the one gravestone shuffled.
            Assert.True(game.Model.GetEntityById(brute).HasComponent<FaceDown>());
            Assert.Equal(brute, game.Records<ShuffleGravestoneRecord>().Single().TargetId);
            // A fighter may be played in this surprise phase.
            game.Submit(PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 201), game.LaneId(1));
            Assert.Equal(10 - 5 - 1, game.Sun(game.Zombies));
        }

        [Fact]
        public void ContinuousEffectsHoldWhileTheirSourceIsInPlay()
        {
            // Grove Warden faces a Tank; a Sprout Guard stands in the next lane. The Warden's plant
            // fighters get +1/+1, the attack doubled by its multiplier, and Truestrike; plant cards in
            // hand cost 1 less; the strongest zombie is slowed.
            var game = new Game(new[] { 210, 210 }, new int[0], new[] { 106, 203 }, new[] { 101 });
            int warden = game.Fighter(0, game.Plants), tank = game.Fighter(0, game.Zombies), guard = game.Fighter(1, game.Plants);
            int card = game.InHand(game.Plants, 101);
            Entity guardEntity = game.Model.GetEntityById(guard);
            Assert.Equal((1 + 2, 2 + 1, true), (game.Attack(guard), game.Health(guard), EntityUtils.HasGrantableAbility<Truestrike>(guardEntity)));
            Assert.Equal((0, true), (game.SunCost(card), game.Model.GetEntityById(tank).HasComponent<Slowed>()));

            // Two Rotten Bolts destroy the Warden, and all of it is taken back.
            game.Submit(PlayType.EndTurn, game.Zombies);
            game.Submit(PlayType.EndTurn, game.Plants);
            game.Submit(PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 210), warden);
            game.Submit(PlayType.PlayCard, game.Zombies, game.InHand(game.Zombies, 210), warden);
            Assert.Null(game.Model.GetEntityById(warden).GetComponent<LaneElement>());
            Assert.Equal((1, 2, false), (game.Attack(guard), game.Health(guard), EntityUtils.HasGrantableAbility<Truestrike>(guardEntity)));
            Assert.Equal((1, false), (game.SunCost(card), game.Model.GetEntityById(tank).HasComponent<Slowed>()));
        }

        /// <summary>
        /// A started game on the example's data: decks unshuffled with the given cards on top, every
        /// card an entity from the start, no mulligan or super block, 10 sun each, and the given
        /// cards preset in the lanes (owned by their faction).
        /// </summary>
        private class Game : TestGame
        {
            public Game(int[] zombieCards, int[] plantCards, params int[][] lanes) : base(1, injector => UseData(injector, Arranged(zombieCards, plantCards, lanes)))
            {
                Submit(PlayType.StartGame, -1);
            }

            private static ExampleData Arranged(int[] zombieCards, int[] plantCards, int[][] lanes)
            {
                var data = new ExampleData();
                NodeConfig node = data.GetNode(ExampleData.NodeId);
                foreach (PlayerConfig side in new[] { node.PlayerConfig, node.OpponentConfig })
                {
                    side.Parameters.ShuffleDeckAtStartOfGame = side.Parameters.MulliganAtStartOfGame = false;
                    side.Parameters.SuperBlockHealthThreshold = 0;
                    side.Parameters.CreateAllCardsInDeck = true;
                    side.Parameters.InitialSunCount = 10;
                }
                data.GetDeck("zombie-deck").MainDeckCardIds.InsertRange(0, zombieCards);
                data.GetDeck("plant-deck").MainDeckCardIds.InsertRange(0, plantCards);
                for (int lane = 0; lane < lanes.Length; lane++)
                {
                    node.BoardConfig.LaneEntries[lane].Cards.AddRange(lanes[lane]);
                }
                return data;
            }

            public void Submit(PlayType type, int playerId, int cardId = -1, params int[] targets) =>
                Assert.Equal(ServiceFailure.None, Process(type, playerId, cardId, targets));

            public int Fighter(int combatOrder, int playerId) => Lane(combatOrder).GetFightersForPlayer(playerId).Single();
            public int Attack(int entityId) => Get<AttackCalculator>().CalculateAttack(Model.GetEntityById(entityId).GetComponent<Attack>());
            public int SunCost(int cardId) => Get<SunCostCalculator>().CalculateSunCost(Model.GetEntityById(cardId).GetComponent<SunCost>());
            public List<CardPoolEntry> Powers(Entity player) =>
                PlayerUtils.GetSuperpowerPoolEntityFromPlayer(player, Model).GetComponent<OrderedCardPool>().Entries;
        }
    }
}
