/*
 * Grants an ability to a target. The effect's ability type is mapped to a component type, and that
 * component is got or added on the target. The component then gains a counter with the effect's
 * duration and source. An AbilityGrantedRecord logs the source, target, effect entity id and the
 * ability type read back from the component.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class GrantAbilitySystem : EffectSystem
    {
        [Inject] public EntityModel Entities { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<GrantAbilityEffect>(ProcessEffect);
        }

        public void ProcessEffect(GrantAbilityEffect effect)
        {
            var componentType = GrantableAbilityTypeUtils
                .GetComponentType(effect.GrantableAbilityType);
            // Because of GetOrAdd, a repeat grant of the same type adds another counter to the
            // existing component rather than a second component. The target id must resolve to an
            // entity.
            var addedAbility = (GrantableAbility)Entities
                .GetEntityById(effect.TargetId)
                .GetOrAddComponent(componentType);
            addedAbility.AddCounter(effect.Duration, effect.SourceId);

            var grantedRecord = History.AddRecord<AbilityGrantedRecord>();
            grantedRecord.SetValue(RecordKey.SourceId, effect.SourceId);
            grantedRecord.SetValue(RecordKey.TargetId, effect.TargetId);
            grantedRecord.SetValue(RecordKey.EffectEntityId, effect.EffectEntityId);
            grantedRecord.SetValue(RecordKey.GrantableAbilityType,
                GrantableAbilityTypeUtils.GetTypeFromComponent(addedAbility));
        }
    }
}
