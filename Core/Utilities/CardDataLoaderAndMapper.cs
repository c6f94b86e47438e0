/*
 * Builds the card data table from one JSON text. The text is deserialized into a map of card id
 * strings to card objects. Each entry is parsed into a CardData with the injected copier and
 * stored through the setter under its integer id.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Needs all three collaborators. The parameterless constructor leaves them null, so only the
    /// constructor marked for injection yields a working loader.
    /// </summary>
    public class CardDataLoaderAndMapper
    {
        readonly JsonWrapper JsonWrapper;
        readonly CardDataSetter CardDataSetter;
        readonly CardDataCopier CardDataCopier;

        public CardDataLoaderAndMapper()
        {
            CardDataCopier = null;
            JsonWrapper = null;
            CardDataSetter = null;
        }

        [Construct]
        public CardDataLoaderAndMapper(JsonWrapper jsonDeserializer,
                                       CardDataSetter cardDataSetter, CardDataCopier cardDataCopier)
        {
            JsonWrapper = jsonDeserializer;
            CardDataSetter = cardDataSetter;
            CardDataCopier = cardDataCopier;
        }

        public virtual void LoadAndMapAllCards(string cardDataJson)
        {
            // The top level must deserialize to a Dictionary<string, object>. Anything else, such
            // as an array or a bare value, fails the cast and gives null.
            var cardDataById = JsonWrapper.Deserialize(cardDataJson) as Dictionary<string, object>;
            if (cardDataById == null)
            {
                throw new Exception("Card data is malformed.");
            }

            foreach (var cardKvp in cardDataById)
            {
                // Keys must be decimal integer strings. int.Parse throws FormatException
                // otherwise, and OverflowException when the value is out of the Int32 range.
                var cardId = int.Parse(cardKvp.Key);
                var cardData = CardData.ParseCardData(cardKvp.Value as Dictionary<string, object>, cardId, CardDataCopier);
                CardDataSetter.SetCardData(int.Parse(cardKvp.Key), cardData);
            }
        }
    }
}
