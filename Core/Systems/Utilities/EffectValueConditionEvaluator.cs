/*
 * Checks a value stored in the context's effect data against a fixed amount. The condition names
 * which value to read and which comparison operator to use. The result is what
 * StatComparisonEvaluator gives for that value, amount and operator.
 */
using Entity = BravoNor.Engine.Entity;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities
{
    public class EffectValueConditionEvaluator : ConditionEvaluator
    {
        public bool Evaluate(Condition condition, Entity effectEntity, EntityQueryContext context)
        {
            // A direct cast, so passing any other condition type throws InvalidCastException.
            EffectValueCondition effectValueCondition = (EffectValueCondition) condition;
            // The enum is cast to int to form the key, and 0 is passed as the second argument of
            // GetValue.
            int value = context.EffectData.GetValue((int)effectValueCondition.EffectValue, 0);
            int amount = effectValueCondition.ValueAmount;
            StatComparisonOperator comparisonOperator = effectValueCondition.ComparisonOperator;
            return StatComparisonEvaluator.CompareValue(value, amount, comparisonOperator);
        }
    }
}
