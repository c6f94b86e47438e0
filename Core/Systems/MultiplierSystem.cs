/*
 * Scales buff, damage and heal amounts in place by integer multipliers from MultiplierCalculator.
 * Buffs ask for separate multipliers for attack and health, while damage and heals use the default
 * context.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class MultiplierSystem : EffectSystem
    {
        [Inject]
        public MultiplierCalculator MultiplierCalculator { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<BuffEffect>(this.ProcessEffect);
            router.RegisterForEffect<DamageEffect>(this.ProcessEffect);
            router.RegisterForEffect<HealEffect>(this.ProcessEffect);
        }

        private void ProcessEffect(BuffEffect effect)
        {
            // Attack and health are scaled independently: a +2/+1 buff with an attack multiplier
            // of 2 and a health multiplier of 1 becomes +4/+1.
            effect.AttackDelta *= GetMultiplier(effect, MultiplierContext.Attack);
            effect.HealthDelta *= GetMultiplier(effect, MultiplierContext.Health);
        }

        private void ProcessEffect(DamageEffect effect)
        {
            effect.DamageAmount *= GetMultiplier(effect, MultiplierContext.Default);
        }

        private void ProcessEffect(HealEffect effect)
        {
            effect.HealAmount *= GetMultiplier(effect, MultiplierContext.Default);
        }

        /// <summary>
        /// The effect is passed along with the context, so the calculator can base the multiplier
        /// on the effect itself.
        /// </summary>
        private int GetMultiplier(Effect effect, MultiplierContext context)
        {
            return MultiplierCalculator.CalculateMultiplier(effect, context);
        }
    }
}
