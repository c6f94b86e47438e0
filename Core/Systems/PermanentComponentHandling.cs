/*
 * Holds three effect systems. The grant and remove systems keep a MinHealthSource component on the
 * source entity, listing the targets it has granted the MinHealth ability to. Granting adds the
 * target id, and removal deletes it and drops the whole component once the list is empty.
 * TriggeredEffectHistorySystem strips TriggeredThisTurn from every entity at each turn start.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Systems
{
    public class GrantMinHealthSourceSystem : EffectSystem
    {
        [Inject]
        public EntityModel Entities { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<GrantAbilityEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(GrantAbilityEffect effect)
        {
            // Only MinHealth grants are tracked; every other ability type returns without change.
            if (effect.GrantableAbilityType != GrantableAbilityType.MinHealth) return;

            Entity source = Entities.GetEntityById(effect.SourceId);
            // The component is created on the source's first MinHealth grant and reused after
            // that.
            MinHealthSource healthSource = source.GetOrAddComponent<MinHealthSource>();
            healthSource.TargetIds.Add(effect.TargetId);
        }
    }

    public class RemoveMinHealthSourceSystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<RemoveGrantAbilityEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(RemoveGrantAbilityEffect effect)
        {
            if (effect.GrantableAbilityType != GrantableAbilityType.MinHealth) return;

            Entity target = Model.GetEntityById(effect.TargetId);
            // Each missing entity or component ends the handler quietly, because there is then
            // nothing to untrack.
            if (target == null) return;

            Entity source = Model.GetEntityById(effect.SourceId);
            if (source == null) return;

            MinHealthSource minHealthSource = source.GetComponent<MinHealthSource>();
            if (minHealthSource == null) return;

            minHealthSource.TargetIds.Remove(target.Id);
            // Dropping the component when its list empties means a source with no remaining
            // targets carries no MinHealthSource at all.
            if (minHealthSource.TargetIds.Count == 0)
            {
                source.RemoveComponent<MinHealthSource>();
            }
        }
    }

    public class TriggeredEffectHistorySystem : EffectSystem
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnStartEffect>(this.ProcessEffect);
        }

        /// <summary>
        /// Registered only for TurnStartEffect; the effect's contents are ignored.
        /// </summary>
        private void ProcessEffect(Effect effect)
        {
            foreach (Entity entity in Model.GetAllEntities())
            {
                // Runs for every entity, including those without the marker, which clears the
                // per-turn marker that TriggeredAbilityEndSystem adds.
                entity.RemoveComponent<TriggeredThisTurn>();
            }
        }
    }
}
