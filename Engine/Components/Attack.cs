/*
 * Holds an entity's attack as a ModifiableInt, whose current value ModifiableIntCalculator works
 * out from BaseValue and modifiers.
 */
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Utilities;

namespace BravoNor.Engine.Components
{
    public class Attack : BaseComponent
    {
        public ModifiableInt AttackValue = new ModifiableInt();

        public int CalculateAttack()
        {
            return ModifiableIntCalculator.CalculateValue(AttackValue);
        }
    }
}
