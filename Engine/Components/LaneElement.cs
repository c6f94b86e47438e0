using System.Collections.Generic;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The lanes a card is in.
    /// </summary>
    public class LaneElement : BaseComponent
    {
        public List<int> LaneIds = new List<int>();
    }
}
