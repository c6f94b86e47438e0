/*
 * Tests the host-side jobs around the engine. These are deck validation and sanitizing against a
 * hero's faction and colours, dynamic-difficulty card replacement and failed player setup, and Elo
 * arithmetic. They also cover entity JSON round trips and their errors, struct members filled by
 * the deserializer, and round trips of selection data and inventories. The deck editor reads its
 * cards from the inline CardsJson. The other tests compose a game with ExampleHost.ComposeGame and
 * take services from its binder. The entity serializer is assembled by hand in Serializer, which
 * pairs each special type with its own serializer.
 */
using System.Collections.Generic;
using System.Linq;
using BravoNor.Core.Application.Data;
using BravoNor.Core.Data;
using BravoNor.Core.DeckEditor;
using BravoNor.Core.Serialization;
using BravoNor.Core.Serialization.Components;
using BravoNor.Core.Serialization.Components.Data;
using BravoNor.Core.Serialization.Engine;
using BravoNor.Core.Serialization.Queries;
using BravoNor.Core.Services;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Data;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Utilities;
using BravoNor.Example;
using FullSerializer;
using Xunit;
using Validity = BravoNor.Core.DeckEditor.DeckEditorDeckValidator.DeckValidity;

namespace BravoNor.Tests
{
    public class HostJobsTests
    {
        // 101 and 106 fit the Green|Blue plant hero; 102 has the wrong colour, 103 the wrong
        // faction, 104 is a power and 105 a token.
        const string CardsJson = @"{
  ""101"": { ""usable"": true, ""faction"": ""Plants"", ""color"": ""Green"", ""set"": ""Silver"" },
  ""102"": { ""usable"": true, ""faction"": ""Plants"", ""color"": ""Red"", ""set"": ""Silver"" },
  ""103"": { ""usable"": true, ""faction"": ""Zombies"", ""color"": ""Green, Blue"", ""set"": ""Silver"" },
  ""104"": { ""usable"": true, ""faction"": ""Plants"", ""color"": ""Green"", ""set"": ""Silver"", ""isPower"": true },
  ""105"": { ""usable"": true, ""faction"": ""Plants"", ""color"": ""Blue"", ""set"": ""Token"" },
  ""106"": { ""usable"": true, ""faction"": ""Plants"", ""color"": ""Red, Blue"", ""set"": ""Silver"" } }";

        /// <summary>The deck editor's host: one Green|Blue plant hero.</summary>
        class PlantHero : HeroDataService
        {
            /// <summary>
            /// Only "plant" resolves; any other hero id gives null.
            /// </summary>
            public HeroConfig GetHero(string heroId) =>
                heroId == "plant" ? new HeroConfig { Faction = FactionType.Plants, Colors = CardColor.Green | CardColor.Blue } : null;
            public List<string> GetAllHeroIds() { return new List<string> { "plant" }; }
        }

        /// <summary>
        /// Ids are kept in order with duplicates, so a card's copy count is how often its id
        /// repeats.
        /// </summary>
        static DeckData Deck(params int[] ids)
        {
            var deck = new DeckData();
            deck.MainDeckCardIds.AddRange(ids);
            return deck;
        }

        static CardDataMapper LoadCards()
        {
            var cards = new CardDataMapper();
            // Parses CardsJson into the mapper, which then serves as the validator's card data
            // provider.
            new CardDataLoaderAndMapper(JsonWrapper.GetInstance(), cards, CardDataCopier.GetInstance()).LoadAndMapAllCards(CardsJson);
            return cards;
        }

        [Fact]
        public void DeckEditorValidatesAndSanitizesDecks()
        {
            var validator = new DeckEditorDeckValidator { HeroDataService = new PlantHero(), CardDataProvider = LoadCards() };
            var owned = new PlayerInventory { Cards = { { 101, 3 }, { 102, 4 }, { 103, 4 }, { 106, 1 } } };
            var fewOwned = new PlayerInventory { Cards = { { 101, 2 } } };

            // The third argument is the required size, 3 here. 106 is Red and Blue, so sharing
            // Blue with the hero is enough for it to be valid.
            Assert.Equal(Validity.Valid, validator.GetValidityOfDeck("plant", Deck(101, 106, 101), 3, owned));
            // An empty deck is reported as DeckIsEmpty, not as TooFewCards.
            Assert.Equal(Validity.DeckIsEmpty, validator.GetValidityOfDeck("plant", Deck(), 3, owned));
            Assert.Equal(Validity.TooFewCards, validator.GetValidityOfDeck("plant", Deck(101, 101), 3, owned));
            Assert.Equal(Validity.TooManyCards, validator.GetValidityOfDeck("plant", Deck(101, 101, 101, 101), 3, owned));
            // 102 is Red only and 103 is a zombie card, and both give InvalidCardsForHero.
            Assert.Equal(Validity.InvalidCardsForHero, validator.GetValidityOfDeck("plant", Deck(101, 101, 102), 3, owned));
            Assert.Equal(Validity.InvalidCardsForHero, validator.GetValidityOfDeck("plant", Deck(101, 103, 101), 3, owned));
            // Three 101s are needed, but fewOwned holds only two.
            Assert.Equal(Validity.PlayerDoesntOwnCards, validator.GetValidityOfDeck("plant", Deck(101, 101, 101), 3, fewOwned));

            // Trace: 101 is legal but only two are owned, so two of its three copies stay. 102 has
            // the wrong colour, 103 the wrong faction, 104 is a power, 105 a token, and 106 is not
            // owned here.
            var sanitized = validator.SanitizeDeckList("plant", Deck(101, 102, 101, 103, 104, 105, 106, 101), fewOwned);
            Assert.Equal(new[] { 101, 101 }, sanitized);
        }

        /// <summary>
        /// Player p1 gets a config that replaces 2 cards; p2 gets none. Decks must keep their
        /// length and gain the faction's replacement guid. A missing deck or hero makes player
        /// initialization return null.
        /// </summary>
        [Fact]
        public void DynamicDifficultyReplacesCardsAndMissingDataFailsInitialization()
        {
            var injector = ExampleHost.ComposeGame(7);
            var factory = injector.binder.GetInstance<PlayerInitializationDataFactory>();
            var config = new DynamicDifficultyConfig { NumCardsToReplace = 2, PlantReplacementGuid = 900, ZombieReplacementGuid = 901 };
            injector.binder.GetInstance<DynamicDifficultyConfigMap>().SetConfigForPlayer("p1", config);
            PlayerConfig Node(string deckId, string heroId, FactionType faction) =>
                new PlayerConfig { DeckId = deckId, HeroId = heroId, Parameters = new PlayerParameters { Faction = faction } };

            var deck = injector.binder.GetInstance<DeckDataService>().GetDeck("plant-deck").MainDeckCardIds;
            var untouched = factory.CreatePlayerData(new PlayerSelectionData { PlayerId = "p2" }, Node("plant-deck", "plant-hero", FactionType.Plants));
            Assert.Equal(deck, untouched.DeckList);
            new NullDynamicDifficultyService().ModifyPlayerData(untouched);
            // The null service leaves the deck list as it is.
            Assert.Equal(deck, untouched.DeckList);

            var plant = factory.CreatePlayerData(new PlayerSelectionData { PlayerId = "p1" }, Node("plant-deck", "plant-hero", FactionType.Plants));
            Assert.Equal(deck.Count, plant.DeckList.Count);
            Assert.Equal(2, plant.DeckList.Count(id => id == 900));
            // Deck length minus 2 cards are still from the original deck, so two cards were
            // swapped rather than added.
            Assert.Equal(deck.Count - 2, plant.DeckList.Count(deck.Contains));
            // The same plant deck gets 901 here, because the replacement follows the faction set
            // in the player config.
            var zombie = factory.CreatePlayerData(new PlayerSelectionData { PlayerId = "p1" }, Node("plant-deck", "plant-hero", FactionType.Zombies));
            Assert.Equal(2, zombie.DeckList.Count(id => id == 901));

            var players = injector.binder.GetInstance<IPlayerInitializer>();
            Assert.Null(players.InitializePlayer(new PlayerSelectionData { PlayerId = "p1" }, Node("missing", "plant-hero", FactionType.Plants)));
            Assert.Null(players.InitializePlayer(new PlayerSelectionData { PlayerId = "p1" }, Node("plant-deck", "missing", FactionType.Plants)));
        }

        [Fact]
        public void EloIsTruncatedAndClamped()
        {
            var elo = ExampleHost.ComposeGame(7).binder.GetInstance<EloCalculator>();
            // With equal ratings the expected score is 0.5, so K 32 gives plus or minus 16, and a
            // tie gives 0.
            Assert.Equal(1516, elo.CalculatePlayerElo(1500, 1500, 32, MatchResult.Win));
            Assert.Equal(1484, elo.CalculatePlayerElo(1500, 1500, 32, MatchResult.Loss));
            Assert.Equal(1500, elo.CalculatePlayerElo(1500, 1500, 32, MatchResult.Tie));
            // Expected score 0.36: a win gains 20.48 and a loss costs 11.52, both truncated.
            Assert.Equal(1520, elo.CalculatePlayerElo(1500, 1600, 32, MatchResult.Win));
            // Truncation applies to the new rating: 1488.48 becomes 1488, whereas truncating the
            // 11.52 change would give 1489.
            Assert.Equal(1488, elo.CalculatePlayerElo(1500, 1600, 32, MatchResult.Loss));
            // An equal-rated win with K 100 would reach 2140 but is held at 2100. Likewise, 140
            // losing 50 stops at 100.
            Assert.Equal(2100, elo.CalculatePlayerElo(2090, 2090, 100, MatchResult.Win));
            Assert.Equal(100, elo.CalculatePlayerElo(140, 140, 100, MatchResult.Loss));
        }

        /// <summary>The serializer side, composed as a host does: nothing in the library binds it.</summary>
        static DefaultSerializer Serializer(InstanceManager instances)
        {
            var serializer = new DefaultSerializer();
            // The envelope's PropertySerializer is the serializer being built, so members inside
            // entities and queries pass back through it and its mappings.
            var envelope = new ReferenceTypeSerializer { PropertySerializer = serializer };
            // The entity serializer uses the InstanceManager passed in, which in these tests is
            // the composed game's.
            serializer.MapSerializer<Entity>(new EntitySerializer { ReferenceTypeSerializer = envelope, InstanceManager = instances });
            serializer.MapSerializer<EntityQuery>(new EntityQuerySerializer { ReferenceTypeSerializer = envelope });
            serializer.MapSerializer<ModifiableInt>(new ModifiableIntSerializer());
            serializer.MapSerializer<Subtypes>(new SubtypesSerializer());
            serializer.MapSerializer<Tags>(new TagsSerializer());
            serializer.MapSerializer<ModifiableCounterGroup>(new ModifiableCounterGroupSerializer());
            return serializer;
        }

        /// <summary>
        /// The card holds the plain, counter, list and query components that need their own
        /// serializers. The copy must serialize to exactly the same text, and its nested query must
        /// still match.
        /// </summary>
        [Fact]
        public void EntitiesRoundTripThroughJson()
        {
            var injector = ExampleHost.ComposeGame(7);
            var model = injector.binder.GetInstance<EntityModel>();
            var serializer = Serializer(injector.binder.GetInstance<InstanceManager>());
            var json = JsonWrapper.GetInstance();

            var card = model.CreateEntity();
            card.AddComponent<Card>().Guid = 7;
            card.AddComponent<Attack>().AttackValue.BaseValue = 3;
            card.AddComponent<Subtypes>().SubtypeList.AddRange(new[] { 4, 5 });
            card.AddComponent<Tags>().TagList.Add("pea");
            card.AddComponent<Plants>();
            card.AddComponent<Frenzy>().AddCounter(EffectDuration.Turn, 9);
            var any = new CompositeAnyQuery();
            any.AddQuery(new HasComponentQuery(typeof(Zombies)));
            any.AddQuery(new HasComponentQuery(typeof(Plants)));
            var all = new CompositeAllQuery();
            all.AddQuery(new HasComponentQuery(typeof(Card)));
            all.AddQuery(any);
            var filter = card.AddComponent<PrimaryTargetFilter>();
            filter.Query = all;
            filter.SelectionType = TargetSelectionType.ChooseTarget;

            string text = json.Serialize(serializer.Serialize(card));
            // Components are written with an assembly-qualified $type, which the deserializer uses
            // to rebuild them.
            Assert.Contains("\"$type\":\"BravoNor.Engine.Components.Attack, BravoNor", text);

            var copy = model.CreateEntity();
            injector.binder.GetInstance<Deserializer>().Deserialize(copy, (Dictionary<string, object>)json.Deserialize(text));
            Assert.Equal(text, json.Serialize(serializer.Serialize(copy)));
            Assert.Equal(3, copy.GetComponent<Attack>().AttackValue.BaseValue);
            Assert.Equal(new[] { 4, 5 }, copy.GetComponent<Subtypes>().SubtypeList);
            Assert.Equal(EffectDuration.Turn, copy.GetComponent<Frenzy>().Counters.Entries.Single().Duration);
            var query = copy.GetComponent<PrimaryTargetFilter>().Query;
            // The copy has Card and Plants, so all(Card, any(Zombies, Plants)) holds. A new empty
            // entity has no Card, so the query fails.
            Assert.True(query.Matches(copy, null));
            Assert.False(query.Matches(model.CreateEntity(), null));
        }

        [Fact]
        public void BadEntityDataFailsWithItsOwnException()
        {
            var injector = ExampleHost.ComposeGame(7);
            var deserializer = injector.binder.GetInstance<Deserializer>();
            void Load(string text) =>
                deserializer.Deserialize(injector.binder.GetInstance<EntityModel>().CreateEntity(), (Dictionary<string, object>)JsonWrapper.GetInstance().Deserialize(text));

            // An object without components, an unknown component type, and a known type with no
            // $data each fail with the exception type asserted for it.
            Assert.Throws<SerializationException>(() => Load("{}"));
            Assert.Throws<TypeNotFoundException>(() => Load("{\"components\":[{\"$type\":\"BravoNor.Engine.Components.Nothing, BravoNor\",\"$data\":{}}]}"));
            Assert.Throws<SerializationException>(() => Load("{\"components\":[{\"$type\":\"BravoNor.Engine.Components.Card, BravoNor\"}]}"));
        }

        public struct Spot { public int X; }
        public class SpotHolder { public Spot Field; public Spot Property { get; set; } }

        /// <summary>
        /// A property getter hands out a copy of a struct, so filling only that copy would leave
        /// Property.X at 0. Field data is given plainly and the property's data under $data.
        /// </summary>
        [Fact]
        public void StructMembersKeepWhatIsDeserializedIntoThem()
        {
            var holder = new SpotHolder();
            ExampleHost.ComposeGame(7).binder.GetInstance<Deserializer>().Deserialize(holder,
                (Dictionary<string, object>)JsonWrapper.GetInstance().Deserialize("{\"Field\":{\"X\":3},\"Property\":{\"$data\":{\"X\":4}}}"));
            Assert.Equal((3, 4), (holder.Field.X, holder.Property.X));
        }

        [Fact]
        public void SelectionDataRoundTripsAndBadInputThrows()
        {
            var serializer = PlayerSelectionDataSerializer.GetInstance();
            var psd = new PlayerSelectionData
            {
                PlayerId = "p1", DeckId = "d1", HeroId = "h1", HeroAssetId = "a1", Faction = FactionType.Zombies,
                PlayerName = "Ann", CanMulligan = true, TrackingSamplingKey = 0.25, IsTracked = true,
                Deck = new Dictionary<string, Dictionary<int, int>> { { "main", new Dictionary<int, int> { { 101, 4 }, { 102, 1 } } } }
            };

            // The round trip is compared as text, which covers every member at once. The asserts
            // that follow check the enum, the double and the nested deck counts.
            var back = serializer.Deserialize(serializer.SerializeToString(psd));
            Assert.Equal(serializer.SerializeToString(psd), serializer.SerializeToString(back));
            Assert.Equal(FactionType.Zombies, back.Faction);
            Assert.Equal(0.25, back.TrackingSamplingKey);
            Assert.Equal(4, back.Deck["main"][101]);

            Assert.Throws<PlayerSelectionDataParsingException>(() => serializer.Deserialize("not json"));
            // A record with only PlayerId is refused with the same exception as text that is not
            // JSON.
            Assert.Throws<PlayerSelectionDataParsingException>(() => serializer.Deserialize("{\"PlayerId\":\"p1\"}"));
        }

        /// <summary>
        /// The inventory goes through the DTO translator and then the converter's fsData form, and
        /// back.
        /// </summary>
        [Fact]
        public void InventoryRoundTripsEveryMember()
        {
            var inventory = new PlayerInventory
            {
                Cards = { { 101, 2 } }, Heroes = { { "plant", 1 } }, GemsEarned = 1, GemsPurchased = 2, SilverAcquired = 3,
                SilverSpent = 4, Sparks = 5, InstallDate = 1L << 40, EventPoints = 6, Events = { { "e", new EventProgress() } },
                UnopenedBoosterPacks = { new UnopenedBoosterPack { PackTypeId = "basic", Contents = { new BoosterPackContents { Id = "101" } } } }
            };
            var translator = new PlayerInventoryDtoTranslator();
            var converter = new PlayerInventoryDtoConverter();

            fsData stored;
            Assert.True(converter.TrySerialize(translator.ToDto(inventory), out stored, typeof(PlayerInventoryDto)).Succeeded);
            object dto = null;
            Assert.True(converter.TryDeserialize(stored, ref dto, typeof(PlayerInventoryDto)).Succeeded);
            var back = translator.FromDto((PlayerInventoryDto)dto);

            Assert.Equal(inventory.Cards, back.Cards);
            Assert.Equal(inventory.Heroes, back.Heroes);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { back.GemsEarned, back.GemsPurchased, back.SilverAcquired, back.SilverSpent, back.Sparks, back.EventPoints });
            // 1L << 40 is beyond int range, so the install date must keep all 64 bits.
            Assert.Equal(1L << 40, back.InstallDate);
            Assert.Equal("101", back.UnopenedBoosterPacks.Single().Contents.Single().Id);
            Assert.Equal("basic", back.UnopenedBoosterPacks.Single().PackTypeId);
            Assert.True(back.Events.ContainsKey("e"));
        }

        [Fact]
        public void EmptyStoredInventoryGivesEmptyCollections()
        {
            object dto = null;
            // Assert.Empty fails on null, so each absent collection must come back empty rather
            // than null.
            new PlayerInventoryDtoConverter().TryDeserialize(new fsData(new Dictionary<string, fsData>()), ref dto, typeof(PlayerInventoryDto));
            var inventory = new PlayerInventoryDtoTranslator().FromDto((PlayerInventoryDto)dto);
            Assert.Empty(inventory.Cards);
            Assert.Empty(inventory.Heroes);
            Assert.Empty(inventory.UnopenedBoosterPacks);
            Assert.Empty(inventory.Events);
        }
    }
}
