/*
 * Turns a JSON array of card records into per-card limits and answers the two ICardDataProvider
 * queries from them. The constructor parses once. Only records whose "Set" equals SilverSet are
 * stored. Each stored card is capped at MaxPower when its "Type" equals PowerCardType and at
 * MaxNonpower otherwise. A card that was not stored is capped at MaxGoldCard, and IsPveAwardable
 * returns false for it. The backing dictionary is static, so every instance writes to and reads
 * the same entries.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace ValidationAndParsing
{
	public class EditorCardDataProvider : ICardDataProvider
    {
        public EditorCardDataProvider(ref string jsonContents)
        {
            Parse(ref jsonContents);
        }
		
		private void Parse(ref string jsonContents)
		{
			var parsedJson = Json.Deserialize(jsonContents) as List<object>;
			foreach (var cardAsDict in parsedJson) 
			{
				var dict = cardAsDict as Dictionary<string, object>;
				
				var guid = dict["Guid"].ToString();
				var type = (int) dict["Type"];
				var set = (string) dict["Set"];
				
				if (set == SilverSet)
				{
					// For example, a silver card of type PowerCardType gets a cap of 1, and a
					// silver card of any other type gets 4.
					int maxInInventory = type == PowerCardType ? MaxPower : MaxNonpower;
					CardDataDictionary[guid] = new CardData
					{
						IsInSilverSet = true,
						MaxCountInInventory = maxInInventory						
					};
				}
            }            
		}

        public int GetMaxForCard (string cardId)
        {		
			if (CardDataDictionary.ContainsKey(cardId))
			{
				return CardDataDictionary[cardId].MaxCountInInventory;
			}
			
			// int.MaxValue, so a card outside the silver set has no effective cap.
			return MaxGoldCard;            
        }

        public bool IsPveAwardable (string cardId)
        {
			return CardDataDictionary.ContainsKey(cardId) && 
			       CardDataDictionary[cardId].IsInSilverSet;
        }

        private const int PowerCardType = 6;
        public const int MaxPower = 1;        
        public const int MaxNonpower = 4;

        public const int MaxGoldCard = int.MaxValue;
        private const string SilverSet = "Silver";
		
		/// <summary>
		/// Because this is static, a later instance overwrites entries with the same Guid and never
		/// clears the earlier ones.
		/// </summary>
		private static readonly Dictionary<string, CardData> CardDataDictionary = new Dictionary<string, CardData>();
    }

    public struct CardData
    {
        public bool IsInSilverSet;
        public int MaxCountInInventory;
    } 
}
