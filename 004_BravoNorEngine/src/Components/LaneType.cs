namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Null is another name for None (no lane type); a board entry of that type makes no lane.
    /// </summary>
    public enum LaneType
    {
        None,
        Null = None,
        Grassland,
        Water,
        HighGround,
        Backyard,
        AirPlay
    }
}
