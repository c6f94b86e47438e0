/*
 * Converts PlayerSelectionData to and from JSON through a JsonWrapper. Serializing builds a
 * string-keyed dictionary of the fields, with the deck as a nested dictionary, and hands it to the
 * wrapper. Deserializing parses the string, expects the same dictionary shape back, and rebuilds
 * each field with Convert-based helpers. The key constants link both directions. Any failure while
 * reading, from a missing key to a bad cast, comes out as a PlayerSelectionDataParsingException
 * that carries the input text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using Faction = BravoNor.Engine.FactionType;

namespace BravoNor.Core.Utilities
{
    // Serialize and deserialize PlayerSelectionData objects in a consistent manner
    // We're trusting that the calling code will provide the appropriate data, if there are any issues, we'll trust the code reviewer to catch them
    public class PlayerSelectionDataSerializer
    {
        // NB: The public properties of the PlayerSelectionData class need to be serialized in such a way that
        // they can be transformed back into a Dictionary<string, object>.
        private const string DECK_ID_KEY = "DeckId";
        /// <summary>
        /// Each key is used both for writing and for reading. Renaming one makes data written
        /// earlier unreadable: the lookup of the missing key throws, and Deserialize turns that
        /// into a parsing exception.
        /// </summary>
        private const string PLAYER_ID_KEY = "PlayerId";
        private const string HERO_ID_KEY = "HeroId";
        private const string HERO_ASSET_ID_KEY = "HeroAssetId";
        private const string FACTION_KEY = "Faction";
        private const string PLAYER_NAME_KEY = "PlayerName";
        private const string CAN_MULLIGAN_KEY = "CanMulligan";
        private const string TRACKING_SAMPLING_KEY_KEY = "TrackingSamplingKey";
        private const string IS_TRACKED_KEY = "IsTracked";
        private const string DECK_KEY = "Deck";

        private readonly JsonWrapper Serializer;

        /// <summary>
        /// Builds an instance with its own new JsonWrapper, for callers that do not inject one.
        /// </summary>
        public static PlayerSelectionDataSerializer GetInstance()
        {
            return new PlayerSelectionDataSerializer(new JsonWrapper());
        }

        [Construct]
        public PlayerSelectionDataSerializer(JsonWrapper serializer)
        {
            this.Serializer = serializer;
        }

        public string SerializeToString(PlayerSelectionData playerSelectionData)
        {
            object serializedData = this.SerializeToObject(playerSelectionData);
            return this.Serializer.Serialize(serializedData);
        }

        public object SerializeToObject(PlayerSelectionData playerSelectionData)
        {
            return new Dictionary<string, object>
            {
                { PLAYER_ID_KEY, playerSelectionData.PlayerId },
                { DECK_ID_KEY, playerSelectionData.DeckId },
                { HERO_ID_KEY, playerSelectionData.HeroId },
                { HERO_ASSET_ID_KEY, playerSelectionData.HeroAssetId },
                { FACTION_KEY, playerSelectionData.Faction },
                { PLAYER_NAME_KEY, playerSelectionData.PlayerName },
                { CAN_MULLIGAN_KEY, playerSelectionData.CanMulligan },
                { TRACKING_SAMPLING_KEY_KEY, playerSelectionData.TrackingSamplingKey },
                { IS_TRACKED_KEY, playerSelectionData.IsTracked },
                { DECK_KEY, CreateDeck(playerSelectionData.Deck) },
            };
        }

        /// <summary>
        /// Each pool in the deck is an int-to-int table, and SerializeCardPool rewrites it with
        /// string keys, because JSON object keys are strings. For example, {"Main": {101: 3}}
        /// becomes {"Main": {"101": 3}}.
        /// </summary>
        private static object CreateDeck(Dictionary<string, Dictionary<int, int>> deck)
        {
            Dictionary<string, object> serializedDeck = new Dictionary<string, object>();
            foreach (KeyValuePair<string, Dictionary<int, int>> kvp in deck)
            {
                serializedDeck[kvp.Key] = SerializeCardPool(kvp.Value);
            }
            return serializedDeck;
        }

        private static object SerializeCardPool(Dictionary<int, int> cardPool)
        {
            Dictionary<string, object> serialized = new Dictionary<string, object>();
            foreach (KeyValuePair<int, int> kvp in cardPool)
            {
                // Invariant culture writes the keys as plain digits whatever the machine's culture
                // is, so DeserializeCardPool can read them back with int.Parse.
                string key = kvp.Key.ToString(CultureInfo.InvariantCulture);
                serialized[key] = kvp.Value;
            }
            return serialized;
        }

        public PlayerSelectionData Deserialize(string actualSerializedData)
        {
            // Every exception raised inside is replaced by PlayerSelectionDataParsingException
            // holding the raw input, and the original exception is not attached. This covers a
            // wrong top-level type, a missing key, a failed cast and an unparsable number.
            try
            {
                return ConvertToPlayerSelectionData((Dictionary<string, object>) this.Serializer.Deserialize(actualSerializedData));
            }
            catch (Exception)
            {
                throw new PlayerSelectionDataParsingException(actualSerializedData);
            }
        }

        private static PlayerSelectionData ConvertToPlayerSelectionData(IDictionary<string, object> deserialized)
        {
            // Every field is required, because the helpers index the dictionary directly, so an
            // absent key throws instead of leaving a default value.
            return new PlayerSelectionData
            {
                PlayerId = ParseString(deserialized, PLAYER_ID_KEY),
                DeckId = ParseString(deserialized, DECK_ID_KEY),
                HeroId = ParseString(deserialized, HERO_ID_KEY),
                HeroAssetId = ParseString(deserialized, HERO_ASSET_ID_KEY),
                Faction = ParseEnum<Faction>(deserialized, FACTION_KEY),
                PlayerName = ParseString(deserialized, PLAYER_NAME_KEY),
                CanMulligan = ParseBool(deserialized, CAN_MULLIGAN_KEY),
                TrackingSamplingKey = ParseDouble(deserialized, TRACKING_SAMPLING_KEY_KEY),
                IsTracked = ParseBool(deserialized, IS_TRACKED_KEY),
                Deck = DeserializeDeck(deserialized[DECK_KEY])
            };
        }

        private static Dictionary<string, Dictionary<int, int>> DeserializeDeck(object data)
        {
            // Both nested levels must come back from the wrapper as Dictionary<string, object>;
            // any other shape fails the cast.
            Dictionary<string, object> serializedDeck = (Dictionary<string, object>) data;
            Dictionary<string, Dictionary<int, int>> deck = new Dictionary<string, Dictionary<int, int>>();
            foreach (KeyValuePair<string, object> kvp in serializedDeck)
            {
                deck[kvp.Key] = DeserializeCardPool(kvp.Value);
            }
            return deck;
        }

        private static Dictionary<int, int> DeserializeCardPool(object data)
        {
            Dictionary<string, object> serializedPool = (Dictionary<string, object>) data;
            Dictionary<int, int> cardPool = new Dictionary<int, int>();
            foreach (KeyValuePair<string, object> kvp in serializedPool)
            {
                // Values go through Convert.ToInt32 instead of an unboxing cast, so a long or
                // double from the parser is accepted; a double with a fraction is rounded.
                cardPool[int.Parse(kvp.Key)] = Convert.ToInt32(kvp.Value);
            }
            return cardPool;
        }

        private static double ParseDouble(IDictionary<string, object> data, string key)
        {
            return Convert.ToDouble(data[key]);
        }

        private static string ParseString(IDictionary<string, object> data, string key)
        {
            // Convert.ToString turns a number or a boolean into its text, so these fields also
            // accept JSON values that are not strings.
            return Convert.ToString(data[key]);
        }

        private static bool ParseBool(IDictionary<string, object> data, string key)
        {
            return Convert.ToBoolean(data[key]);
        }

        private static T ParseEnum<T>(IDictionary<string, object> data, string key)
        {
            // The stored value must already be a string. Enum.Parse then accepts a case-sensitive
            // member name or a numeric string, and anything else throws.
            return (T) Enum.Parse(typeof(T), (string) data[key]);
        }
    }

    public class PlayerSelectionDataParsingException : Exception
    {
        public PlayerSelectionDataParsingException(string data) : base("Invalid Data: " + data)
        {
        }
    }
}
