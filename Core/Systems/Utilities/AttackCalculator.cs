/*
 * Computes an attack value: a null Attack component yields 0, otherwise its AttackValue is
 * resolved through ModifiableIntCalculator.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine.Utilities;

namespace BravoNor.Core.Systems.Utilities
{
    public class AttackCalculator
    {
        public virtual int CalculateAttack(Attack attackComponent)
        {
            if (attackComponent == null)
            {
                return 0;
            }

            return ModifiableIntCalculator.CalculateValue(attackComponent.AttackValue);
        }
    }
}
