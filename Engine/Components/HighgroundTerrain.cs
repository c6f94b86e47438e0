namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Terrain of a high-ground lane.
    /// </summary>
    public class HighgroundTerrain : BaseComponent
    {
    }
}
