using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Data
{
    /// <summary>
    /// One lane entry of a board: its terrain and the card ids placed in it at set-up.
    /// </summary>
    public class LaneConfig
    {
        public LaneType LaneType;
        public List<int> Cards = new List<int>();
    }
}
