using BravoNor.Core.Data;
using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// A node event that creates a lane at the start of a turn.
    /// </summary>
    public class CreateLaneConfig : GameEventConfig
    {
        public int LaneIndex;
        public int TurnNumber;
        public LaneType LaneType;
        public string AssetId;
    }
}
