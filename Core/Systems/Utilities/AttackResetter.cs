/*
 * Resets a card's attack by returning the modifiers on its AttackValue to the injected
 * InstanceManager pool; cards without an Attack component are left unchanged.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class AttackResetter
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        public void Reset(Entity card)
        {
            if (card == null)
            {
                // A null card is treated as a caller error, unlike a card that merely lacks
                // Attack.
                throw new ArgumentNullException();
            }

            Attack attack = card.GetComponent<Attack>();
            if (attack == null)
            {
                return;
            }

            ResetAttack(attack);
        }

        private void ResetAttack(Attack attack)
        {
            attack.AttackValue.ReturnModifiersToPool(Instances);
        }
    }
}
