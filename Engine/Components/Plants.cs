using BravoNor.Engine.Dtos;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player or card of the plants faction.
    /// </summary>
    public class Plants : Faction
    {
    }
}
