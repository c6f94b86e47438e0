using System.Collections.Generic;

namespace BravoNor.Engine.Data
{
    /// <summary>
    /// What a player owns: card counts by card id, hero counts by hero id, currencies, packs and events.
    /// </summary>
    public class PlayerInventory
    {
        public Dictionary<int, int> Cards = new Dictionary<int, int>();
        public Dictionary<string, int> Heroes = new Dictionary<string, int>();
        public int GemsEarned;
        public int GemsPurchased;
        public int SilverAcquired;
        public int SilverSpent;
        public int Sparks;
        public long InstallDate;
        public List<UnopenedBoosterPack> UnopenedBoosterPacks = new List<UnopenedBoosterPack>();
        public Dictionary<string, EventProgress> Events = new Dictionary<string, EventProgress>();
        public int EventPoints;
    }
}
