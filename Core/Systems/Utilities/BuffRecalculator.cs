using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Core.Systems.Utilities
{
    /// <summary>
    /// Iterate through all of the modifiers. For each modifier, permanently change its additive offset amount so
    /// that just for the purpose of this modifiable, any negative results are clamped to zero, and any changes to
    /// said negative results are further clamped to zero as well. You need to use a modified additive offset
    /// because if you use the forced absolute value, that will throw off all the values that were based on that
    /// original value, so you need to change the additive offset instead since all of the values based on it will
    /// be changed as well.
    /// </summary>
    public class BuffRecalculator
    {
        /// <summary>
        /// Example: base 3 with additive modifiers -5 and +4. The first becomes -3, which clamps
        /// the value to 0. The second stays +4, so the result is 4 rather than 2. The modifiers are
        /// rewritten in place, so calling this again sees the clamped amounts.
        /// </summary>
        public virtual int RecalculateBuffs(ModifiableInt modifiable)
        {
            // Start at the modifiable's base stat value before any stat changes.
            int lastModifiedValue = modifiable.BaseValue;
            for (int i = 0; i < modifiable.Modifiers.Count; i++)
            {
                // This is the point in the modifier chain that we're at.
                IntModifier modifier = modifiable.Modifiers[i];
                // How much does this modifier change because of the previous permanently clamped modifier?
                int changeInValue = FloorDeltaCalculator.FloorDelta(
                    modifier.AdditiveAmount, lastModifiedValue, 0);
                // This is how much change the last permanent clamping to the floor adds to the original value.
                modifier.AdditiveAmount = changeInValue;
                // Simply add the change to the unmodified value to go to the next step in the modifier chain.
                lastModifiedValue += changeInValue;
            }
            // This is the final value after every modifier has been re-floored at zero.
            return lastModifiedValue;
        }
    }
}
