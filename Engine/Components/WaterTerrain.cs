namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Terrain of a water lane.
    /// </summary>
    public class WaterTerrain : BaseComponent
    {
    }
}
