/*
 * Plain data for setting up one player: player and hero ids, faction, deck and superpower lists,
 * and parameters.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Utilities
{
    public class PlayerInitializationData
    {
        public string PlayerId;
        public string HeroId;
        public string HeroAssetId;
        public FactionType Faction;
        /// <summary>
        /// Both lists are created empty and the fields are readonly, so callers fill them in place.
        /// </summary>
        public readonly List<int> DeckList = new List<int>();
        public readonly List<int> SuperpowerCardList = new List<int>();
        public PlayerParameters Parameters;
    }
}
