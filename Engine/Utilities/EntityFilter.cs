using BravoNor.Engine.Components;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// Holds when the entity its evaluator takes from the context matches Query.
    /// </summary>
    public class EntityFilter : Condition
    {
        public EntityQuery Query;
    }
}
