namespace BravoNor.Engine.Effects
{
    /// <summary>An extra lane attack; handled like AttackInLaneEffect but routed by its own type.</summary>
    public class ExtraAttackInLaneEffect : AttackInLaneEffect
    {
    }
}
