namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Null is another name for None (no lane type); a board entry of that type makes no lane.
    /// Backyard is another name for Grassland: the plain lanes, the only ones an environment may be
    /// played into (EnvironmentValidator).
    /// </summary>
    public enum LaneType
    {
        None,
        Null = None,
        Grassland,
        Water,
        HighGround,
        AirPlay,
        Backyard = Grassland
    }
}
