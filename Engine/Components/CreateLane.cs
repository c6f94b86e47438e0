namespace BravoNor.Engine.Components
{
    /// <summary>
    /// A lane to create at the start of the given turn.
    /// </summary>
    public class CreateLane : BaseComponent
    {
        public int LaneIndex;
        public int TurnNumber;
        public LaneType LaneType;
        public string AssetId;
    }
}
