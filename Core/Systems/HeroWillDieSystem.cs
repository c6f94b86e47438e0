/*
 * Flags a damage effect as lethal to a hero when its target is a player whose current health would
 * drop to zero or below.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;

    public class HeroWillDieSystem : EffectSystem
    {
        [Inject]
        public BravoNor.Engine.EntityModel EntityModel
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DamageEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(DamageEffect effect)
        {
            Entity targetEntity = this.EntityModel.GetEntityById(effect.TargetId);
            // Targets that are missing or lack a Player component keep whatever WillKillHero value
            // the effect already had.
            if (targetEntity != null && targetEntity.HasComponent<Player>())
            {
                Health health = targetEntity.GetComponent<Health>();
                // Example: health 5 with damage 5 gives 0, which is lethal; damage 4 gives 1,
                // which is not.
                effect.WillKillHero = health.CalculateHealth() - effect.DamageAmount <= 0;
            }
        }
    }
}
