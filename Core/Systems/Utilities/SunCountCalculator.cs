/*
 * Available sun is the modified amount minus what has been spent, so amount 5 with 2 used gives 3.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;


namespace BravoNor.Core.Systems.Utilities {
    public class SunCountCalculator {
        public virtual int GetAvailableSun(SunCounter counter) {
            return ModifiableIntCalculator.CalculateValue(counter.Amount) - counter.AmountUsed;
        }
    }
}
