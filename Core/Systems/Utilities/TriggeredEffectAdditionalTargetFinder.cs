/*
 * Collects the ids of extra entities a triggered effect should also hit, found by running the
 * target filter's additional-target query with the primary target as the query's self. The ids go
 * into a list from the instance manager that the caller owns and must return.
 */
using BravoNor.Core.Utilities;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;


namespace BravoNor.Core.Systems.Utilities {
    public class TriggeredEffectAdditionalTargetFinder {
        [Inject]
        public EntityFinder EntityFinder { private get; set; }
        [Inject]
        public InstanceManager Instances { private get; set; }

        public virtual PoolableList<int> GetAdditionalTargets(TargetEntityFilter targetFilter, int target) {
            var allAdditionalTargets = Instances.Acquire<PoolableList<int>>(false);
            AddAdditionalTargets(targetFilter, target, allAdditionalTargets);
            return allAdditionalTargets;
        }

        private void AddAdditionalTargets(TargetEntityFilter targetFilter, int target, List<int> allAdditionalTargets) {
            // The context is pooled and only needed for the query, so it is returned once the
            // results are copied out as ids.
            var context = Instances.Acquire<EntityQueryContext>(true);
            // Making the primary target the query's self lets the additional-target query select
            // entities relative to it.
            context.SelfId = target;
            foreach(var additionalEntity in EntityFinder.FindEntities(targetFilter.AdditionalTargetQuery,context)) {
                allAdditionalTargets.Add(additionalEntity.Id);
            }
            Instances.Return(context);
        }
    }
}
