using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine
{
    /// <summary>
    /// Holds when the triggering effect's EffectValue compares with ValueAmount by ComparisonOperator.
    /// </summary>
    public class EffectValueCondition : Condition
    {
        public EffectValue EffectValue;
        public int ValueAmount;
        public StatComparisonOperator ComparisonOperator;
    }
}
