/*
 * True only when health goes from above zero to zero or below; 3 to 0 is true, 0 to -2 is false.
 */
namespace BravoNor.Core.Systems.Utilities
{
    public static class DamageUtility
    {
        public static bool DiedFromAttack(int originalHealth, int currentHealth)
        {
            return originalHealth > 0 && currentHealth <= 0;
        }
    }
}
