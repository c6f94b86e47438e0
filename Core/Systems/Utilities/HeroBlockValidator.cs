/*
 * Decides whether a hero can use its super block: it needs a SuperBlocker and a Health component,
 * and its computed health must not exceed the blocker's threshold.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems.Utilities {
    public class HeroBlockValidator {
        [Inject]
        public HealthCalculator HealthCalculator { private get; set; }

        public bool CanBlock(Entity target) {
            if(target == null) {
                return false;
            }
            var blocker = target.GetComponent<SuperBlocker>();
            if(blocker == null) {
                return false;
            }
            var health = target.GetComponent<Health>();
            if(health == null) {
                return false;
            }
            // The limit is inclusive: with a threshold of 5, computed health 5 can block but 6
            // cannot.
            if (HealthCalculator.CalculateHealth(health) > blocker.HealthThreshold) {
                return false;
            }
            return true;
        }

        public bool ShouldBlockDamage(SuperBlocker blocker) {
            // The meter must be full: MeterValue 3 with MeterMax 3 gives true, and 2 with 3 gives
            // false.
            return blocker.MeterValue >= blocker.MeterMax;
        }
    }
}
