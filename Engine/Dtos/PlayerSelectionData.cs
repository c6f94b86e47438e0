using System.Collections.Generic;

namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// What a player picked before a game: deck, hero and mulligan choice. Deck maps a pool name
    /// to card id counts.
    /// </summary>
    public class PlayerSelectionData
    {
        public string PlayerId;
        public string DeckId;
        public string HeroId;
        public string HeroAssetId;
        public FactionType Faction;
        public string PlayerName;
        public bool CanMulligan;
        public double TrackingSamplingKey;
        public bool IsTracked;
        public Dictionary<string, Dictionary<int, int>> Deck;
    }
}
