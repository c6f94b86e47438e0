/*
 * Runs on every processed effect. When the effect collection is about to move into a new group, it
 * drains the pending triggered effects into new groups placed after the current one. Entries whose
 * effect entity no longer exists are dropped, and the rest are ordered by EffectEntityByIdSorter.
 * Each entry's effects are then ordered by EffectByTargetSorter, and consecutive entries from the
 * same source card share one group. Finally, the triggered collection is cleared and the pooled
 * list is returned.
 */
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class TriggeredEffectQueuingSystem : EffectSystem, EffectProcessor
    {
        [Inject] public EffectCollection Effects { private get; set; }
        [Inject] public TriggeredEffectCollection TriggeredEffects { private get; set; }
        [Inject] public InstanceManager InstanceManager { private get; set; }
        [Inject] public EffectEntityByIdSorter EffectEntityByIdSorter { private get; set; }
        [Inject] public EffectByTargetSorter EffectByTargetSorter { private get; set; }
        [Inject] public EntityModel Entities { private get; set; }
        [Inject] public EffectEntityUtils EffectEntityUtils { private get; set; }
        [Inject] public TriggeredEffectGrouper EffectGrouper { private get; set; }
        
        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForAllEffects(this);
        }

        public void ProcessEffect(Effect effect)
        {
            if (Effects.ShiftWillChangeGroup())
            {
                QueueTriggeredEffects();
            }
        }

        private void QueueTriggeredEffects()
        {
            var effectsToQueue = TriggeredEffects.GetTriggeredEffects();
            // Dropped entries stay in the dictionary until the Clear below; only the filtered list
            // is sorted and queued.
            var triggerDataList = RemoveDestroyedEntities(effectsToQueue);

            ListSorter.Sort(triggerDataList, EffectEntityByIdSorter);

            AddEffectsGroupedBySourceId(triggerDataList, effectsToQueue);

            TriggeredEffects.Clear(InstanceManager);
            
            InstanceManager.Return(triggerDataList);
        }

        private PoolableList<TriggerData> RemoveDestroyedEntities(Dictionary<TriggerData, List<Effect>> effectsToQueue)
        {
            var triggerDataList = InstanceManager.Acquire<PoolableList<TriggerData>>();

            foreach (var triggerData in effectsToQueue.Keys)
            {
                if (Entities.EntityExists(triggerData.EffectEntityId))
                {
                    triggerDataList.Add(triggerData);
                }
            }

            return triggerDataList;
        }

        private void AddEffectsGroupedBySourceId(IEnumerable<TriggerData> triggerDataList, Dictionary<TriggerData, List<Effect>> effects)
        {
            // -1 means no source has been seen yet, so the first entry never flushes an empty
            // group.
            var lastSourceId = -1;
            var newGroup = new List<Effect>();

            foreach (var triggerData in triggerDataList)
            {
                // Each entry's effects are sorted in place in the dictionary's own list.
                var triggeredEffects = effects[triggerData];
                ListSorter.Sort(triggeredEffects, EffectByTargetSorter);

                var sourceId = EffectEntityUtils.GetSourceCardId(triggerData.EffectEntityId);

                // Grouping follows adjacency after sorting: sources A, A, B give two groups, while
                // A, B, A give three.
                if (lastSourceId != -1 && lastSourceId != sourceId)
                {
                    Effects.AddAfterCurrentGroup(newGroup);
                    newGroup.Clear();
                }

                EffectGrouper.AddGroup(newGroup, triggeredEffects, triggerData.EffectEntityId);

                lastSourceId = sourceId;
            }

            // Flushes the last group; an empty trigger list adds no group at all.
            if (newGroup.Count > 0)
            {
                Effects.AddAfterCurrentGroup(newGroup);
            }
        }
    }
}
