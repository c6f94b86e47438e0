/*
 * Lane attack data. Handlers for this type never see the derived ExtraAttackInLaneEffect.
 */
namespace BravoNor.Engine.Effects
{
    public class AttackInLaneEffect : Effect
    {
        public bool AttackAsFighter;
        public int DamageAmount;
    }
}
