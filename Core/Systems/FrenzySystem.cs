/*
 * Turns each FrenzyEffect into an ExtraAttackInLaneEffect on the same target, added to the current
 * effect group.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Effects;

    public class FrenzySystem : EffectSystem
    {
        [Inject]
        public EffectCollection Effects
        {
            private get;
            set;
        }

        [Inject]
        public InstanceManager Instances
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<FrenzyEffect>(this.ProcessEffect);
        }

        private void ProcessEffect(FrenzyEffect effect)
        {
            // A pooled extra attack is flagged to attack as a fighter. Only the target is carried
            // over from the frenzy effect.
            ExtraAttackInLaneEffect attackEffect = this.Instances.Acquire<ExtraAttackInLaneEffect>();
            attackEffect.AttackAsFighter = true;
            attackEffect.TargetId = effect.TargetId;
            this.Effects.AddToCurrentGroup(attackEffect);
        }
    }
}
