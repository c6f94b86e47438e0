/*
 * Keys under which DataBagRecord and its subclasses store values; members take implicit values
 * from 0 in declaration order.
 */
namespace BravoNor.Engine
{
    public enum RecordKey
    {
        SourceId,
        TargetId,
        PlayerEntityId,
        EffectEntityId,
        AbilityGroupId,
        TriggerType,
        RedirectorType,
        LaneId,
        HandEntityId,
        GrantableAbilityType,
        Entity,
        EndingPlayerId,
        EffectId,
        EffectGroupId,
        CardEntityId,
        Ability
    }
}
