using BravoNor.Engine.Dtos;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Marks a player or card of the zombies faction.
    /// </summary>
    public class Zombies : Faction
    {
    }
}
