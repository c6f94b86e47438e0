/*
 * Narrows a target list to the entities tied for the best value of one stat, attack or health.
 * FilterTargets stores the filter's sort value and method in fields, then sorts with this object
 * as the comparer, so Compare reads that shared state. The fields must be set before sorting, and
 * one instance cannot filter two lists at once. After sorting, only the leading run equal to the
 * first entry's value is kept. Filters with no scope or no sort method, and lists of one or no
 * targets, are left unchanged.
 */
using BravoNor.Core.Utilities;
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Queries;


namespace BravoNor.Core.Systems.Utilities {
    public class TriggeredEffectTargetScoper : Comparer<int> {
        /// <summary>
        /// Set by FilterTargets and read by Compare during the sort.
        /// </summary>
        private TargetScopeSortValue SortValue;
        private TargetScopeSortMethod SortMethod;

        [Inject]
        public EntityModel EntityModel { private get; set; }
        [Inject]
        public AttackCalculator AttackCalculator { private get; set; }
        [Inject]
        public HealthCalculator HealthCalculator { private get; set; }
        
        public virtual void FilterTargets(TargetEntityFilter targetFilter, List<int> targets) {
            if(ShouldNotFilter(targetFilter, targets)) {
                return;
            }
            
            // These must be assigned before ListSorter runs, because Compare depends on them.
            SortValue = targetFilter.TargetScopeSortValue;
            SortMethod = targetFilter.TargetScopeSortMethod;
            ListSorter.Sort(targets, this);
            
            // The comparer leaves the best value first, in whatever direction CompareValueForSort
            // applies for SortMethod.
            FilterNonBestSortedTargets(targets, SortValue);
        }

        private bool ShouldNotFilter(TargetEntityFilter targetFilter, List<int> targets) {
            return targetFilter == null ||
                targetFilter.TargetScopeType == TargetScopeType.NoScope ||
                targetFilter.TargetScopeSortMethod == TargetScopeSortMethod.NoSortMethod ||
                targets.Count <= 1;
        }

        private void FilterNonBestSortedTargets(List<int> sortedTargets, TargetScopeSortValue sortValue) {
            // The list is now sorted, now we filter out the non best options
            var bestValue = CalculateSortedValueFromEntityId(sortedTargets[0], sortValue);
            // The scan stops at the first differing value: sorted attacks 5, 5, 3, 1 give count 2,
            // so only the two 5s remain.
            var count = 1;
            for (; count < sortedTargets.Count; count++) {
                var currentValue = CalculateSortedValueFromEntityId(sortedTargets[count], sortValue);
                if (currentValue != bestValue) {
                    break;
                }
            }
            sortedTargets.RemoveRange(count, sortedTargets.Count - count);
        }

        public override int Compare(int entityId1, int entityId2) {
            var value1 = CalculateSortedValueFromEntityId(entityId1, SortValue);
            var value2 = CalculateSortedValueFromEntityId(entityId2, SortValue);
            // Both values are recomputed on each comparison, so they reflect current modifiers.
            return StatComparisonEvaluator.CompareValueForSort(value1, value2, SortMethod); 
        }
        
        private int CalculateSortedValueFromEntityId(int entityId, TargetScopeSortValue sortValue){
            var entity = EntityModel.GetEntityById(entityId);
            
            switch(sortValue){
                case TargetScopeSortValue.Attack: {
                        var attack = entity.GetComponent<Attack>();
                        return AttackCalculator.CalculateAttack(attack);
                    }
                case TargetScopeSortValue.Health: {
                    var health = entity.GetComponent<Health>();
                    return HealthCalculator.CalculateHealth(health);
                }
                // Any other sort value yields 0 for every entity, so all targets tie and none are
                // filtered out.
                default: {
                    return 0;
                }
            }
        }
    }
}
