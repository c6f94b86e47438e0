/*
 * Clears sun cost modifications by handing the cost value's modifiers back to the instance
 * manager; cards without a SunCost component are left alone.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities {
    public class SunCostResetter {
        [Inject]
        public InstanceManager Instances { private get; set; }

        public virtual void Reset(Entity card) {
            SunCost sunCost = card.GetComponent<SunCost>();
            if(sunCost == null) {
                return;
            }
            ResetSunCost(sunCost);
        }

        private void ResetSunCost(SunCost sunCost) {
            sunCost.SunCostValue.ReturnModifiersToPool(Instances);
        }
    }
}
