namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Terrain of a grassland lane.
    /// </summary>
    public class GrassTerrain : BaseComponent
    {
    }
}
