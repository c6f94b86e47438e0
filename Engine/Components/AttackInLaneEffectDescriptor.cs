using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes an attack: by each target fighter as in combat (AttackAsFighter), or else by the source
    /// in each target lane for DamageAmount.
    /// </summary>
    public class AttackInLaneEffectDescriptor : EffectDescriptor
    {
        public bool AttackAsFighter;
        public int DamageAmount;

        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            AttackInLaneEffect effect = instances.Acquire<AttackInLaneEffect>();
            effect.AttackAsFighter = AttackAsFighter;
            effect.DamageAmount = DamageAmount;
            return effect;
        }
    }
}
