using System.Collections.Generic;
using BravoNor.Core.Data;

namespace BravoNor.Engine
{
    /// <summary>
    /// A node event that makes the superpower pool of the player of PlayerFaction give CardIds (card
    /// guids) first, in order.
    /// </summary>
    public class ForceSuperpowerDrawConfig : GameEventConfig
    {
        public FactionType PlayerFaction;
        public readonly List<int> CardIds = new List<int>();
    }
}
