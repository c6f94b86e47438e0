/*
 * Wires a local game for its host. ComposeGame loads card data from cards.json in the application
 * directory and binds one ExampleData for every host data service. It then adds the core's
 * configured bindings, the turn structure, the headless AI bindings and ExampleAi's settings.
 * SetUpGame expects an injector built this way, since it asks for a GameInitializerService and
 * passes ExampleData's node id. ExampleAi answers for both factions with mostly neutral weights.
 * ExampleData serves one node, two heroes and two 20-card decks from memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BravoNor.Core;
using BravoNor.Core.AI;
using BravoNor.Core.Application;
using BravoNor.Core.Application.Data;
using BravoNor.Core.Data;
using BravoNor.Core.Serialization;
using BravoNor.Core.Services;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Performance;
using BravoNor.Engine.Utilities;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace BravoNor.Example
{
    /// <summary>
    /// The host's part of a local game: its data services, the card data and the composition of one game.
    /// </summary>
    public static class ExampleHost
    {
        /// <summary>
        /// Each call builds a new binder and mapper and reads cards.json again, so composing
        /// several games repeats the file load.
        /// </summary>
        public static IInjector ComposeGame(ulong seed)
        {
            var binder = new InjectionBinder();
            IInjector injector = binder.injector;

            // The same mapper and copier are later handed to the core through ExternalBindings, so
            // the game reads exactly the cards loaded here.
            var cards = new CardDataMapper();
            CardDataCopier copier = CardDataCopier.GetInstance();
            // File.ReadAllText throws if cards.json is missing from the application's base
            // directory, which stops composition before any binding is made.
            new CardDataLoaderAndMapper(JsonWrapper.GetInstance(), cards, copier)
                .LoadAndMapAllCards(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cards.json")));

            // What the core injects but leaves to its host.
            var data = new ExampleData();
            // One ExampleData instance answers all four data interfaces, so nodes, decks and
            // heroes come from the same in-memory tables.
            binder.Bind<NodeDataService>().ToValue(data);
            binder.Bind<DeckDataService>().ToValue(data);
            binder.Bind<HeroDataService>().ToValue(data);
            binder.Bind<PlayerDataService>().ToValue(data);
            binder.Bind<GameStateDataFactory>().ToSingleton();

            // The seed reaches the core only through SystemBindingConfig; the card data arrives as
            // the instances loaded above.
            GameBinder.AddConfiguredBindings(injector,
                new ExternalBindings { CardDataProvider = cards, CardDataCopier = copier },
                new SystemBindingConfig { RngSeed = seed });
            GameBinder.AddTurnStructure(injector, false);
            AiBinder.AddHeadlessBindings(injector);
            // A default ExampleAi starts with a scored depth of 1 and a mulligan threshold of 0.
            AddAiBindings(injector, new ExampleAi());
            return injector;
        }

        /// <summary>
        /// What the AI takes from its host (and copies into each of its simulations): configuration,
        /// scoring values, the perf tracker, and seeds for simulations that leave the game's RNG as it is.
        /// </summary>
        public static void AddAiBindings(IInjector injector, ExampleAi ai)
        {
            // A single ExampleAi object serves both the configuration binding and the scoring
            // binding.
            injector.binder.Bind<AiConfigurationFactory>().ToValue(ai);
            injector.binder.Bind<AiGameStateScoringValues>().ToValue(ai);
            injector.binder.Bind<PerfTracker>().ToSingleton();
            // Bound by interface to the concrete NonAdvancingSeedProvider, created once and
            // reused.
            injector.binder.Bind<RngProvider>().To<NonAdvancingSeedProvider>().ToSingleton();
        }

        public static GameInitializationData SetUpGame(IInjector injector)
        {
            // Stays null until one of the callbacks below assigns it.
            GameInitializationData result = null;
            var initializer = injector.binder.GetInstance<GameInitializerService>();
            initializer.OnSuccess = data => result = data;
            initializer.OnFailure = () => result = null;
            // The result is read as soon as InitializeGame returns. If the service reports later
            // or never, SetUpGame returns null, the same as on failure.
            initializer.InitializeGame(
                new PlayerSelectionData { PlayerId = "plants-player", CanMulligan = true },
                new PlayerSelectionData { PlayerId = "zombies-player", CanMulligan = true },
                ExampleData.NodeId);
            return result;
        }
    }

    /// <summary>
    /// The AI's settings, the same for both factions: it scores each play (and each choice of target)
    /// by simulating it to the end of the turn, and values a board by heroes' health, fighters'
    /// attack and health, and cards in hand.
    /// </summary>
    public class ExampleAi : AiConfigurationFactory, AiConfiguration, AiGameStateScoringValues
    {
        /// <summary>
        /// Below this depth the AI's simulations score the active player's plays and targets too.
        /// </summary>
        public int MaxScoredDepth = 1;
        /// <summary>
        /// Public so a host can change it; GetMulliganThresholdForKeepingHand returns whatever it
        /// holds.
        /// </summary>
        public float MulliganThreshold = 0f;

        /// <summary>
        /// The faction is ignored, so both sides get this same object and play with identical
        /// settings.
        /// </summary>
        public AiConfiguration GetAiConfigurationForFaction(FactionType faction) { return this; }

        public int GetMaxSimulationDepthForScoredPlays() { return MaxScoredDepth; }
        public int GetMaxSimulationDepthForScoredTargeting() { return MaxScoredDepth; }
        public int GetMaxPlaysToLookAhead() { return 2; }
        public int GetNumberOfTurnsToFinishBeforeScoringPlays() { return 1; }
        public int GetNumberOfTurnsToFinishBeforeScoringTargets() { return 1; }
        public bool ReserveSurpriseCards() { return false; }
        public bool IsDeckStrippingEnabled() { return true; }
        public float GetSecondsBeforeAbortingCalculation() { return 0f; }

        /// <summary>
        /// These per-card adjustments are neutral: adding 0 and multiplying by 1 leave every
        /// fighter and hand value unchanged.
        /// </summary>
        public float GetFighterValueAdd(int guid) { return 0f; }
        public float GetFighterValueMult(int guid) { return 1f; }
        public float GetHandValueAdd(int guid) { return 0f; }
        public float GetHandValueMult(int guid) { return 1f; }
        public float GetOpponentCardInHandValue() { return 1f; }
        /// <summary>
        /// Each point counts one-for-one; for example, health 4 gives 4.0 and attack 3 gives 3.0.
        /// </summary>
        public float GetFighterHealthValue(int health) { return health; }
        public float GetFighterAttackValue(int attack) { return attack; }
        /// <summary>
        /// Half a point per sun; for example, a sunCount of 4 gives 2.0.
        /// </summary>
        public float GetCardSunValue(int sunCount) { return 0.5f * sunCount; }
        /// <summary>
        /// A dead hero outweighs everything else on the board.
        /// </summary>
        public float GetHeroLifeValue(int lifeLeft) { return lifeLeft > 0 ? 2f * lifeLeft : -1000f; }
        /// <summary>
        /// Every lane type gets multiplier 1 and index penalty 0, so these values favour no lane
        /// type or position.
        /// </summary>
        public float GetHighgroundLaneMultiplier() { return 1f; }
        public float GetHighgroundLaneIndexPenalty() { return 0f; }
        public float GetGrassLaneMultiplier() { return 1f; }
        public float GetGrassLaneIndexPenalty() { return 0f; }
        public float GetWaterLaneMultiplier() { return 1f; }
        public float GetWaterLaneIndexPenalty() { return 0f; }
        /// <summary>
        /// Team-up position adds no attack or health bonus at any order in the lane.
        /// </summary>
        public float GetAttackBonusForTeamupPosition(int orderInLane) { return 0f; }
        public float GetHealthBonusForTeamupPosition(int orderInLane) { return 0f; }
        public float GetMulliganThresholdForKeepingHand() { return MulliganThreshold; }
        public float FindMulliganValueForTag(string tag) { return 0f; }
        public bool HasMulliganValueForTag(string tag) { return false; }
        public int GetDummyGravestoneAttackHealthStat() { return 2; }
    }

    /// <summary>
    /// The host's game data, in memory: one node with five lanes, a hero and a deck per side.
    /// </summary>
    public class ExampleData : NodeDataService, DeckDataService, HeroDataService, PlayerDataService
    {
        /// <summary>
        /// Id of the only node; SetUpGame passes it to the initializer.
        /// </summary>
        public const string NodeId = "example-node";

        /// <summary>
        /// Keyed by id, these tables are filled only by the constructor, since nothing else in the
        /// class writes them.
        /// </summary>
        private readonly Dictionary<string, NodeConfig> Nodes = new Dictionary<string, NodeConfig>();
        private readonly Dictionary<string, HeroConfig> Heroes = new Dictionary<string, HeroConfig>();
        private readonly Dictionary<string, DeckData> Decks = new Dictionary<string, DeckData>();

        public ExampleData()
        {
            // Each hero's dictionary key equals its Guid, so GetHero finds it by that id; each
            // hero has three superpower card ids.
            Heroes["plant-hero"] = new HeroConfig
            {
                Guid = "plant-hero", AssetId = "plant-hero", Faction = FactionType.Plants, Colors = CardColor.Green,
                SuperpowerCardIds = { 151, 152, 153 }
            };
            Heroes["zombie-hero"] = new HeroConfig
            {
                Guid = "zombie-hero", AssetId = "zombie-hero", Faction = FactionType.Zombies, Colors = CardColor.Purple,
                SuperpowerCardIds = { 251, 252, 253 }
            };
            // Each deck holds 20 cards: plants 4+3+2+3+2+2+1+2+1 and zombies 4+4+2+2+2+2+3+1.
            Decks["plant-deck"] = CreateDeck("Plants", (101, 4), (102, 3), (103, 2), (104, 3), (105, 2), (106, 2), (110, 1), (111, 2), (120, 1));
            Decks["zombie-deck"] = CreateDeck("Zombies", (201, 4), (202, 4), (203, 2), (204, 2), (205, 2), (210, 2), (211, 3), (220, 1));

            var node = new NodeConfig
            {
                Id = NodeId,
                PlayerConfig = new PlayerConfig { DeckId = "plant-deck", HeroId = "plant-hero", Parameters = CreateParameters(FactionType.Plants) },
                OpponentConfig = new PlayerConfig { DeckId = "zombie-deck", HeroId = "zombie-hero", Parameters = CreateParameters(FactionType.Zombies) },
            };
            // Lanes are added in this order: high ground, three grassland, then water.
            foreach (LaneType laneType in new[] { LaneType.HighGround, LaneType.Grassland, LaneType.Grassland, LaneType.Grassland, LaneType.Water })
            {
                node.BoardConfig.LaneEntries.Add(new LaneConfig { LaneType = laneType });
            }
            Nodes[NodeId] = node;
        }

        /// <summary>
        /// An unknown id gives null instead of throwing; see Find.
        /// </summary>
        public NodeConfig GetNode(string nodeId)
        {
            return Find(Nodes, nodeId);
        }

        public DeckData GetDeck(string deckId)
        {
            return Find(Decks, deckId);
        }

        /// <summary>
        /// The playerId is ignored, so every player gets the same deck for a given deck id.
        /// </summary>
        public DeckData GetDeckData(string playerId, string deckId)
        {
            return Find(Decks, deckId);
        }

        public HeroConfig GetHero(string heroId)
        {
            return Find(Heroes, heroId);
        }

        public List<string> GetAllHeroIds()
        {
            // Returns a new list on each call, so callers can change it without touching Heroes.
            return new List<string>(Heroes.Keys);
        }

        /// <summary>
        /// TryGetValue leaves item null on a miss, so an unknown id yields null; a null id still
        /// throws, because Dictionary rejects null keys.
        /// </summary>
        private static T Find<T>(Dictionary<string, T> items, string id) where T : class
        {
            T item;
            items.TryGetValue(id, out item);
            return item;
        }

        /// <summary>
        /// Copies of each card are placed together in entry order; for example, (101, 2), (102, 3)
        /// gives 101, 101, 102, 102, 102.
        /// </summary>
        private static DeckData CreateDeck(string name, params (int CardId, int Copies)[] entries)
        {
            var deck = new DeckData { DeckName = name };
            foreach (var entry in entries)
            {
                // An entry with 0 or fewer copies adds nothing.
                for (int i = 0; i < entry.Copies; i++)
                {
                    deck.MainDeckCardIds.Add(entry.CardId);
                }
            }
            return deck;
        }

        /// <summary>
        /// The super block can start at full health: every hit charges the meter by 1 or 2, and a
        /// full meter (3) blocks the hit and draws a superpower from the pool.
        /// </summary>
        private static PlayerParameters CreateParameters(FactionType faction)
        {
            // Each call builds a new SuperBlockTable, so the two sides never share one, although
            // Clone would share it. Both factions get the same numbers: 20 health, an opening draw
            // of 4 deck cards and 1 superpower, then 1 card per turn.
            return new PlayerParameters
            {
                Faction = faction,
                InitialHealth = 20,
                MinimumDeckSize = 0,
                ShuffleDeckAtStartOfGame = true,
                ShuffleSuperpowerPoolAtStartOfGame = true,
                InitialCardsToDrawFromDeck = 4,
                InitialCardsToDrawFromSuperpowerPool = 1,
                NumCardsToDrawPerTurn = 1,
                MaxHandSize = 10,
                InitialSunCount = 1,
                SuperBlockTable = new SuperBlockTable { ChargeAmounts = { 1, 2 } },
                SuperBlockHealthThreshold = 20,
                BlockMeterMax = 3,
                MulliganAtStartOfGame = true,
                DiesWhenDrawingOnEmpty = true,
                HasTimedTurns = false,
                CreateAllCardsInDeck = false,
            };
        }
    }
}
