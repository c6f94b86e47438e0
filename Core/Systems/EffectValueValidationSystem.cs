/*
 * Cancels DamageEffects whose amount is zero or negative, and BuffEffects that change neither
 * attack nor health, so effects that would change nothing are marked cancelled.
 */
using BravoNor.Engine;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class EffectValueValidationSystem : EffectSystem
    {
        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(this.ProcessEffect);
            router.RegisterForEffect<BuffEffect>(this.ProcessEffect);
        }

        private void ProcessEffect(DamageEffect effect)
        {
            if (effect.DamageAmount <= 0)
            {
                effect.Cancel();
            }
        }

        private void ProcessEffect(BuffEffect effect)
        {
            // A buff with only one nonzero delta, such as attack 0 and health +2, is kept.
            if (effect.AttackDelta == 0 && effect.HealthDelta == 0)
            {
                effect.Cancel();
            }
        }
    }
}
