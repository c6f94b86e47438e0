/*
 * Orders TriggerData entries before their effects are queued. An entry whose effect entity's
 * source is its own original target comes first. Entries from the same source follow the order of
 * that source's EffectEntities list, and a tie there is broken by the locations of the original
 * targets. Entries from different sources are ordered by where the source entities sit, through
 * LocationSorter.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems
{
    public class EffectEntityByIdSorter : Comparer<TriggerData>
    {
        [Inject] public LocationSorter LocationSorter { private get; set; }
        [Inject] public EntityModel Model { private get; set; }

        public override int Compare(TriggerData data1, TriggerData data2)
        {
            var entity1 = GetSourceEntityIdFromEffectEntityId(data1.EffectEntityId);
            var entity2 = GetSourceEntityIdFromEffectEntityId(data2.EffectEntityId);

            var isTriggerLocation1 = entity1 == data1.OriginalTargetId;
            var isTriggerLocation2 = entity2 == data2.OriginalTargetId;
            if (isTriggerLocation1 != isTriggerLocation2)
            {
                // The operands are reversed so the true side sorts first: if only data1 is at its
                // trigger location, false.CompareTo(true) gives -1.
                return isTriggerLocation2.CompareTo(isTriggerLocation1);
            }
            
            if (entity1 == entity2)
            {
                return CompareByEffectEntityIndexOnSource(entity1, data1, data2);
            }

            var card1 = Model.GetEntityById(entity1);
            var card2 = Model.GetEntityById(entity2);
            
            return LocationSorter.Compare(card1, card2);
        }

        /// <summary>
        /// Assumes the effect entity exists and carries an EffectEntity component; neither lookup
        /// is checked.
        /// </summary>
        private int GetSourceEntityIdFromEffectEntityId(int effectEntityId)
        {
            var entity = Model.GetEntityById(effectEntityId);
            var effectEntity = entity.GetComponent<BravoNor.Engine.Components.EffectEntity>();

            return effectEntity.SourceId;
        }

        private int CompareByEffectEntityIndexOnSource(int sourceEntityId, TriggerData data1, TriggerData data2)
        {
            var entity = Model.GetEntityById(sourceEntityId);
            var effectEntities = entity.GetComponent<EffectEntities>();
                
            var index1 = effectEntities.EntityIds.FindIndex(effectEntityId => effectEntityId == data1.EffectEntityId);
            var index2 = effectEntities.EntityIds.FindIndex(effectEntityId => effectEntityId == data2.EffectEntityId);

            // Equal indexes mean the same effect entity, or both absent at -1. The targets'
            // locations decide when both targets still exist; otherwise the result is 0.
            if (index1 == index2)
            {
                var target1 = Model.GetEntityById(data1.OriginalTargetId);
                var target2 = Model.GetEntityById(data2.OriginalTargetId);

                if (target1 != null && target2 != null)
                {
                    return LocationSorter.Compare(target1, target2);
                }
            }

            return index1.CompareTo(index2);
        }
    }
}
