using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Damage to a card with armor is reduced by the armor value.
    /// </summary>
    public class Armor : BaseComponent
    {
        public ModifiableInt ArmorValue = new ModifiableInt();

        public int CalculateArmor()
        {
            return ModifiableIntCalculator.CalculateValue(ArmorValue);
        }
    }
}
