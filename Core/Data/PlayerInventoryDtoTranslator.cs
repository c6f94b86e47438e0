/*
 * Maps the stored inventory record to the game's inventory model and back. Only the card
 * collection is rebuilt, with its keys converted between text and integers. The other collections
 * are assigned by reference, so the record and the model share the same hero, booster pack and
 * event instances, and a change made through one shows in the other.
 */
using System.Collections.Generic;
using BravoNor.Engine.Data;
using System.Globalization;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// Converts between the stored inventory and the game model, turning string card ids into ints
    /// and back.
    /// </summary>
    public class PlayerInventoryDtoTranslator
    {
        /// <summary>
        /// dto must not be null, or reading its first member throws; a null card collection becomes
        /// an empty one.
        /// </summary>
        public virtual PlayerInventory FromDto(PlayerInventoryDto dto)
        {
            return new PlayerInventory
            {
                Cards = BuildIntCardsFromStringCards(dto.Cards),
                Heroes = dto.Heroes,
                GemsEarned = dto.GemsEarned,
                GemsPurchased = dto.GemsPurchased,
                SilverAcquired = dto.SilverAcquired,
                SilverSpent = dto.SilverSpent,
                Sparks = dto.Sparks,
                InstallDate = dto.InstallDate,
                UnopenedBoosterPacks = dto.UnopenedBoosterPacks,
                Events = dto.Events,
                EventPoints = dto.EventPoints
            };
        }

        /// <summary>
        /// As in FromDto, a null playerInventory throws, and a null card collection is stored as an
        /// empty one, which the converter then leaves out.
        /// </summary>
        public virtual PlayerInventoryDto ToDto(PlayerInventory playerInventory)
        {
            return new PlayerInventoryDto
            {
                Cards = BuildStringCardsFromIntCards(playerInventory.Cards),
                Heroes = playerInventory.Heroes,
                GemsEarned = playerInventory.GemsEarned,
                GemsPurchased = playerInventory.GemsPurchased,
                SilverAcquired = playerInventory.SilverAcquired,
                SilverSpent = playerInventory.SilverSpent,
                Sparks = playerInventory.Sparks,
                InstallDate = playerInventory.InstallDate,
                UnopenedBoosterPacks = playerInventory.UnopenedBoosterPacks,
                Events = playerInventory.Events,
                EventPoints = playerInventory.EventPoints
            };
        }

        /// <summary>
        /// Distinct integers give distinct strings, so Add here cannot hit a duplicate key; for
        /// example {12: 3, -5: 1} becomes {"12": 3, "-5": 1}.
        /// </summary>
        private static Dictionary<string, int> BuildStringCardsFromIntCards(Dictionary<int, int> intCards)
        {
            Dictionary<string, int> result = new Dictionary<string, int>();
            if (intCards == null)
                return result;

            foreach (int cardId in intCards.Keys)
            {
                // Invariant culture keeps the id digits the same on every locale so int.Parse can
                // read them back.
                result.Add(cardId.ToString(CultureInfo.InvariantCulture), intCards[cardId]);
            }
            return result;
        }

        private static Dictionary<int, int> BuildIntCardsFromStringCards(Dictionary<string, int> stringCards)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            if (stringCards == null)
                return result;
            
            foreach (string cardId in stringCards.Keys)
            {
                // A key that is not an integer makes int.Parse throw; parsing uses the current
                // culture.
                int intCardId = int.Parse(cardId);
                // Different strings can parse to the same id, for example "7" and "07" both give
                // 7, and then Add throws on the duplicate key.
                result.Add(intCardId, stringCards[cardId]);
            }
            return result;
        }
    }
}
