using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Engine
{
    /// <summary>
    /// The factor an effect's amount is scaled by for one stat. No card data defines a multiplier,
    /// so every amount keeps its value.
    /// </summary>
    public class MultiplierCalculator
    {
        public virtual int CalculateMultiplier(Effect effect, MultiplierContext context)
        {
            return 1;
        }
    }
}
