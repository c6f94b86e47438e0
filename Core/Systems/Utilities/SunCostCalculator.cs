/*
 * Computes a card's effective sun cost from its modifiable cost value, giving 0 when the component
 * is absent.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;


namespace BravoNor.Core.Systems.Utilities {
    public class SunCostCalculator {
        public virtual int CalculateSunCost(SunCost sunCostComponent) {
            if(sunCostComponent == null) {
                return 0;
            }
            return ModifiableIntCalculator.CalculateValue(sunCostComponent.SunCostValue);
        }
    }
}
