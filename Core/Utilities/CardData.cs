/*
 * Holds one card's catalogue values and builds them from a JSON-style dictionary whose keys are
 * the string constants declared here. ParseCardData reads each key through small helpers that fall
 * back to defaults or null when a key is absent. It hands the nested entity dictionary to a
 * CardDataCopier, which stores a deserialized template entity and returns its id. IsRarityZero
 * classifies set names independently of any instance.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Annotations;
using BravoNor.Core.Application.Data;
using BravoNor.Core.Data;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
    public class CardData
    {
        /// <summary>
        /// Keys looked up in the parsed dictionary; changing a value changes which JSON field fills
        /// the matching member.
        /// </summary>
        public const string ENTITY_PROPERTY = "entity";
        public const string PREFAB_NAME = "prefabName";
        public const string BASE_ID = "baseId";
        public const string COLOR = "color";
        public const string SET = "set";
        public const string RARITY = "rarity";
        public const string SET_AND_RARITY_KEY = "setAndRarityKey";
        public const string CRAFTING_BUY = "craftingBuy";
        public const string CRAFTING_SELL = "craftingSell";
        public const string DISPLAY_HEALTH = "displayHealth";
        public const string DISPLAY_ATTACK = "displayAttack";
        public const string DISPLAY_SUNCOST = "displaySunCost";
        public const string FACTION = "faction";
        public const string IGNORE_DECK_LIMIT = "ignoreDeckLimit";
        public const string IS_POWER = "isPower";
        public const string IS_PRIMARY_POWER = "isPrimaryPower";
        public const string IS_FIGHTER = "isFighter";
        public const string IS_AQUATIC = "isAquatic";
        public const string IS_TEAMUP = "isTeamup";
        public const string SUBTYPES = "subtypes";
        public const string TAGS = "tags";
        public const string SUBTYPE_AFFINITIES = "subtype_affinities";
        public const string TAG_AFFINITIES = "tag_affinities";
        public const string CARD_AFFINITIES = "card_affinities";
        public const string SUBTYPE_AFFINITY_WEIGHTS = "subtype_affinity_weights";
        public const string TAG_AFFINITY_WEIGHTS = "tag_affinity_weights";
        public const string CARD_AFFINITY_WEIGHTS = "card_affinity_weights";
        public const string USABLE = "usable";
        public const string SPECIAL_ABILITIES = "special_abilities";

        /// <summary>
        /// Set names that IsRarityZero compares against with exact, case-sensitive equality.
        /// </summary>
        public const string SILVER_SET_NAME = "Silver";
        public const string TOKEN_SET_NAME = "Token";

        [UsedImplicitly] public string PrefabName;
        /// <summary>
        /// Starts at -1 for instances not built by ParseCardData, which always overwrites it with
        /// an id from the copier.
        /// </summary>
        public int EntityId = -1;
        public int Id;
        public string BaseId;
        public CardColor Color;
        public string Set;
        public string SetAndRarityKey;
        public int Rarity;
        public int CraftingBuy;
        public int CraftingSell;
        public int DisplayHealth;
        public int DisplayAttack;
        public int DisplaySunCost;
        public FactionType Faction;
        public bool IgnoreDeckLimit;
        public bool IsPower;
        public bool IsPrimaryPower;
        public bool IsFighter;
        public bool IsAquatic;
        public bool IsTeamup;
        /// <summary>
        /// List members are null, not empty, when their key is missing or its value is not a
        /// List&lt;object&gt;, so callers must check for null before iterating.
        /// </summary>
        public List<SpecialAbilityType> SpecialAbilities;
        public List<string> SubTypes;
        public List<string> Tags;
        public List<string> SubtypeAffinities;
        /// <summary>
        /// Each weight list is read independently of its affinity list, so their lengths match only
        /// if the source data makes them match.
        /// </summary>
        public List<float> SubtypeAffinityWeights;
        public List<string> TagAffinities;
        public List<float> TagAffinityWeights;
        public List<int> CardAffinities;
        public List<float> CardAffinityWeights;
        [UsedImplicitly] public bool Usable;

        /// <summary>
        /// Builds a CardData with the caller-chosen id. Missing or null scalar keys become 0,
        /// false, null or the enum's zero member. Numeric values must already be boxed ints because
        /// ParseValue uses an unboxing cast, so a boxed long or double throws InvalidCastException.
        /// The copier is always called, so every parse adds one template entity to the copier's
        /// model.
        /// </summary>
        public static CardData ParseCardData(Dictionary<string, object> jsonDict, int id, CardDataCopier copier)
        {
            // The as cast turns a missing or non-dictionary entry into null, and the copier then
            // creates an empty entity instead of deserializing.
            var entityData = ParseValue<object>(ENTITY_PROPERTY, jsonDict) as Dictionary<string, object>;
            return new CardData
            {
                Id = id,
                EntityId = copier.MapCardData(entityData),
                PrefabName = ParseValue<string>(PREFAB_NAME, jsonDict),
                BaseId = ParseValue<string>(BASE_ID, jsonDict),
                Color = ParseEnum<CardColor>(COLOR, jsonDict),
                Set = ParseValue<string>(SET, jsonDict),
                Rarity = ParseValue<int>(RARITY, jsonDict),
                SetAndRarityKey = ParseValue<string>(SET_AND_RARITY_KEY, jsonDict),
                CraftingBuy = ParseValue<int>(CRAFTING_BUY, jsonDict),
                CraftingSell = ParseValue<int>(CRAFTING_SELL, jsonDict),
                DisplayHealth = ParseValue<int>(DISPLAY_HEALTH, jsonDict),
                DisplayAttack = ParseValue<int>(DISPLAY_ATTACK, jsonDict),
                DisplaySunCost = ParseValue<int>(DISPLAY_SUNCOST, jsonDict),
                Faction = ParseEnum<FactionType>(FACTION, jsonDict),
                IgnoreDeckLimit = ParseValue<bool>(IGNORE_DECK_LIMIT, jsonDict),
                IsPower = ParseValue<bool>(IS_POWER, jsonDict),
                IsPrimaryPower = ParseValue<bool>(IS_PRIMARY_POWER, jsonDict),
                IsFighter = ParseValue<bool>(IS_FIGHTER, jsonDict),
                IsAquatic = ParseValue<bool>(IS_AQUATIC, jsonDict),
                IsTeamup = ParseValue<bool>(IS_TEAMUP, jsonDict),
                SubTypes = ParseList<string>(SUBTYPES, jsonDict),
                Tags = ParseList<string>(TAGS, jsonDict),
                SubtypeAffinities = ParseList<string>(SUBTYPE_AFFINITIES, jsonDict),
                SubtypeAffinityWeights = ParseExplicitFloatList(SUBTYPE_AFFINITY_WEIGHTS, jsonDict),
                TagAffinities = ParseList<string>(TAG_AFFINITIES, jsonDict),
                TagAffinityWeights = ParseExplicitFloatList(TAG_AFFINITY_WEIGHTS, jsonDict),
                CardAffinities = ParseList<int>(CARD_AFFINITIES, jsonDict),
                CardAffinityWeights = ParseExplicitFloatList(CARD_AFFINITY_WEIGHTS, jsonDict),
                Usable = ParseValue<bool>(USABLE, jsonDict),
                SpecialAbilities = ParseEnumList<SpecialAbilityType>(SPECIAL_ABILITIES, jsonDict)
            };
        }

        /// <summary>
        /// Returns default(T) for a missing or null value. Otherwise the value must be a string, or
        /// the cast throws InvalidCastException. Enum.Parse then matches the string
        /// case-sensitively against member names, and it also accepts numeric text: "2" yields the
        /// member whose value is 2. An unknown name throws ArgumentException.
        /// </summary>
        private static T ParseEnum<T>(string key, IDictionary<string, Object> jsonDict)
        {
            object value;
            jsonDict.TryGetValue(key, out value);
            if (value == null)
            {
                return default(T);
            }
            return (T) Enum.Parse(typeof(T), (string)value);
        }

        /// <summary>
        /// Returns default(T) for a missing or null value and otherwise casts directly. The cast
        /// only succeeds when the stored object is already exactly T, or a boxed T for value types.
        /// </summary>
        private static T ParseValue<T>(string key, IDictionary<string, Object> jsonDict)
        {
            object value;
            jsonDict.TryGetValue(key, out value);
            if (value == null)
            {
                return default(T);
            }
            return (T)value;
        }

        /// <summary>
        /// Copies element by element, and the foreach casts each object to T. A string element read
        /// as int therefore throws InvalidCastException. A missing key or a non-list value returns
        /// null rather than an empty list.
        /// </summary>
        private static List<T> ParseList<T>(string key, IDictionary<string, Object> jsonDict)
        {
            object value;
            jsonDict.TryGetValue(key, out value);
            var list = value as List<object>;
            if (list != null)
            {
                List<T> resultList = new List<T>();
                foreach (T element in list)
                {
                    resultList.Add(element);
                }
                return resultList;
            }
            return null;
        }

        /// <summary>
        /// Every element must be a string naming a member of T. One unrecognised entry makes
        /// Enum.Parse throw, which aborts the whole card parse.
        /// </summary>
        private static List<T> ParseEnumList<T>(string key, IDictionary<string, Object> jsonDict)
        {
            object value;
            jsonDict.TryGetValue(key, out value);
            var list = value as List<object>;
            if (list != null)
            {
                List<T> resultList = new List<T>();
                foreach (string str in list)
                {
                    var resultEnum = (T)Enum.Parse(typeof(T), str);
                    resultList.Add(resultEnum);
                }
                return resultList;
            }
            return null;
        }

        /// <summary>
        /// Uses Convert.ToSingle instead of a cast so that mixed numeric types are accepted. A
        /// boxed long 1 and a boxed double 0.5 become 1f and 0.5f, where an unboxing cast to float
        /// would throw.
        /// </summary>
        private static List<float> ParseExplicitFloatList(string key, IDictionary<string, Object> jsonDict)
        {
            object value;
            jsonDict.TryGetValue(key, out value);
            var list = value as List<object>;
            if (list != null)
            {
                var resultList = new List<float>();
                foreach (object data in list)
                {
                    resultList.Add(Convert.ToSingle(data));
                }
                return resultList;
            }
            return null;
        }

        /// <summary>
        /// Joins each list with ListUtilities.ListToString using ", ". SpecialAbilities is not
        /// included. The numbered placeholders must stay aligned with the argument order when
        /// fields are added.
        /// </summary>
        public override string ToString()
        {
            return string.Format("BaseId: {0}, CardAffinities: {1}, CardAffinityWeights: {2}, " +
                                 "Color: {3}, CraftingBuy: {4}, CraftingSell: {5}, DisplayAttack: {6}, " +
                                 "DisplayHealth: {7}, DisplaySunCost: {8}, EntityId: {9}, Faction: {10}, " +
                                 "Id: {11}, IgnoreDeckLimit: {12}, IsAquatic: {13}, IsFighter: {14}, " +
                                 "IsPower: {15}, IsPrimaryPower: {16}, IsTeamup: {17},PrefabName: {18}, " +
                                 "Rarity: {19}, Set: {20}, SetAndRarityKey: {21}, SubtypeAffinities: {22}, " +
                                 "SubtypeAffinityWeights: {23}, SubTypes: {24}, TagAffinities: {25}, " +
                                 "TagAffinityWeights: {26}, Tags: {27}, Usable: {28}",
                                 BaseId, ListUtilities.ListToString(CardAffinities, ", "), 
                                 ListUtilities.ListToString(CardAffinityWeights, ", "),
                                 Color, CraftingBuy, CraftingSell, DisplayAttack, DisplayHealth, DisplaySunCost,
                                 EntityId, Faction, Id, IgnoreDeckLimit, IsAquatic, IsFighter, IsPower,
                                 IsPrimaryPower, IsTeamup, PrefabName, Rarity, Set, SetAndRarityKey,
                                 ListUtilities.ListToString(SubtypeAffinities, ", "),
                                 ListUtilities.ListToString(SubtypeAffinityWeights, ", "),
                                 ListUtilities.ListToString(SubTypes, ", "),
                                 ListUtilities.ListToString(TagAffinities, ", "),
                                 ListUtilities.ListToString(TagAffinityWeights, ", "),
                                 ListUtilities.ListToString(Tags, ", "),
                                 Usable);
        }

        /// <summary>
        /// Returns true only for the exact names Silver or Token, and null or empty returns false.
        /// For example, "Token" gives true but "token" gives false.
        /// </summary>
        public static bool IsRarityZero(string set)
        {
            if (string.IsNullOrEmpty(set))
            {
                return false;
            }

            return set == SILVER_SET_NAME || set == TOKEN_SET_NAME;
        }
    }
}
