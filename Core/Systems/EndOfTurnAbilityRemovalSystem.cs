/*
 * At turn end, strips turn-length grants from every entity that is in a lane or is a player. An
 * any-of composite query matches either condition. For each match, every active GrantableAbility
 * component loses its counters of duration Turn. It is then offered to
 * GrantableAbilityRemover.TryRemoveAbility.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;

namespace BravoNor.Core.Systems
{
    public class EndOfTurnAbilityRemovalSystem : EffectSystem
    {
        [Inject] public InstanceManager Instances { private get; set; }
        [Inject] public EntityFinder EntityFinder { private get; set; }
        [Inject] public GrantableAbilityRemover GrantableAbilityRemover { private get; set; }

        private readonly EntityQuery PotentialTargetsQuery = CreatePotentialTargets();

        private static EntityQuery CreatePotentialTargets()
        {
            var query = new CompositeAnyQuery();
            query.AddQuery(new InLaneQuery());
            query.AddQuery(new HasComponentQuery(typeof(Player)));
            return query;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<TurnEndEffect>(ProcessEffect);
        }

        public void ProcessEffect(TurnEndEffect effect)
        {
            foreach (var applicableEntity in EntityFinder.FindEntities(PotentialTargetsQuery))
            {
                RemoveExpiredAbilities(applicableEntity);
            }
        }

        private void RemoveExpiredAbilities(Entity entity)
        {
            var abilities = entity.GetComponents<GrantableAbility>();
            // Inactive abilities are skipped entirely, so their Turn counters stay in place.
            foreach (GrantableAbility ability in abilities)
            {
                if (ability.IsActive())
                {
                    ability.RemoveAllCountersForDuration(EffectDuration.Turn);
                    GrantableAbilityRemover.TryRemoveAbility(entity, ability);
                }
            }

            // The components collection is handed to Instances.Return after the loop, so it must
            // not be kept past this method.
            Instances.Return(abilities);
        }
    }
}
