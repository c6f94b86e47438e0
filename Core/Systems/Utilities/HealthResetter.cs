/*
 * Resets a card's health by returning its MaxHealth modifiers to the pool and clearing
 * CurrentDamage; cards without a Health component are left unchanged.
 */
using System;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class HealthResetter
    {
        [Inject]
        public InstanceManager Instances { private get; set; }


        public virtual void Reset(Entity card)
        {
            if (card == null)
            {
                // A null card throws, while a card lacking Health is silently skipped.
                throw new ArgumentNullException();
            }

            Health health = card.GetComponent<Health>();
            if (health == null)
            {
                return;
            }

            ResetHealth(health);
        }

        private void ResetHealth(Health health)
        {
            health.MaxHealth.ReturnModifiersToPool(Instances);
            health.CurrentDamage = 0;
        }
    }
}
