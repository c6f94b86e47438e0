using BravoNor.Engine.Components;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// Holds when the first player of Faction matches Query.
    /// </summary>
    public class PlayerInfoCondition : Condition
    {
        public FactionType Faction;
        public EntityQuery Query;
    }
}
