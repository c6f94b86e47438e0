/*
 * Evaluates a condition for an effect entity within an entity query context.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities
{
    public interface ConditionEvaluator
    {
        bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context);
    }
}
