/*
 * Computes health values from a component that must be a Health. Current health is the resolved
 * MaxHealth minus CurrentDamage; max health is the resolved MaxHealth alone.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public class ComponentHealthCalculator : HealthCalculator
    {
        public virtual int CalculateHealth(Component healthComponent)
        {
            Health health = healthComponent as Health;
            // Any other component type, or null, gives 0 rather than an error.
            if (health == null)
            {
                return 0;
            }

            // For example, a max of 5 with 2 damage gives 3; there is no clamp, so damage beyond
            // the max gives a negative value.
            return ModifiableIntCalculator.CalculateValue(health.MaxHealth) - health.CurrentDamage;
        }

        public int CalculateMaxHealth(Component healthComponent)
        {
            Health health = healthComponent as Health;
            if (health == null)
            {
                return 0;
            }

            return ModifiableIntCalculator.CalculateValue(health.MaxHealth);
        }
    }
}
