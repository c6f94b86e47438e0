using System.Collections.Generic;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// The lanes of a node in combat order, whether environments are cancelled when a card is
    /// played, and the card ids of the abilities the board itself carries.
    /// </summary>
    public class BoardConfig
    {
        public List<LaneConfig> LaneEntries = new List<LaneConfig>();
        public bool CancelEnvironmentsOnPlay;
        public List<int> BoardAbilities = new List<int>();
    }
}
