using System.Collections.Generic;
using BravoNor.Core.Application.Data;
using BravoNor.Engine;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// A hero: its ids, faction, the card colours it allows and its own superpowers.
    /// </summary>
    public class HeroConfig
    {
        public string Guid;
        public string AssetId;
        public FactionType Faction;
        public CardColor Colors;
        public List<int> SuperpowerCardIds = new List<int>();
    }
}
