using BravoNor.Engine.Components.Data;

namespace BravoNor.Engine.Utilities
{
    public static class ModifiableIntCalculator
    {
        /// <summary>
        /// BaseValue plus the AdditiveAmount of every active modifier; it is not clamped.
        /// </summary>
        public static int CalculateValue(ModifiableInt modifiable)
        {
            int value = modifiable.BaseValue;
            foreach (IntModifier modifier in modifiable.Modifiers)
            {
                if (modifier.ActivationTime == ActivationTime.Immediate)
                {
                    value += modifier.AdditiveAmount;
                }
            }
            return value;
        }
    }
}
