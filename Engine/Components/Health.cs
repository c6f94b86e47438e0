using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Current health is the modified MaxHealth minus CurrentDamage; it is not clamped.
    /// </summary>
    public class Health : BaseComponent
    {
        public ModifiableInt MaxHealth = new ModifiableInt();
        public int CurrentDamage;

        public int CalculateHealth()
        {
            return ModifiableIntCalculator.CalculateValue(MaxHealth) - CurrentDamage;
        }

        public void TakeDamage(int amount)
        {
            CurrentDamage += amount;
        }
    }
}
