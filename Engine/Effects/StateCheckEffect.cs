namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// An empty Effect type; only its exact type selects its handlers.
    /// </summary>
    public class StateCheckEffect : Effect
    {
    }
}
