/*
 * Orders effects by target: effects aimed at the same target keep their SortingIndex order, and
 * otherwise LocationSorter orders them by where their targets sit on the board. Targets that are
 * no longer in the model are handled before that location compare.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems
{
    public class EffectByTargetSorter : Comparer<Effect>
    {
        [Inject] public LocationSorter LocationSorter { private get; set; }
        [Inject] public EntityModel Model { private get; set; }

        public override int Compare(Effect effect1, Effect effect2)
        {
            // With the same target, location cannot tell the effects apart, so their own
            // SortingIndex decides; e.g. indexes 3 and 5 put effect1 first.
            if (effect1.TargetId == effect2.TargetId)
            {
                return effect1.SortingIndex.CompareTo(effect2.SortingIndex);
            }
            
            // GetEntityById gives null for a target that is no longer in the model, and
            // LocationSorter needs two entities, so those cases are settled first. A missing first
            // target sorts ahead of a live second one.
            var card1 = Model.GetEntityById(effect1.TargetId);
            
            // When only the second target is gone this gives 1, and when both are gone 0.
            if (card1 == null)
            {
                return Model.GetEntityById(effect2.TargetId) == null ? 0 : -1;
            }

            var card2 = Model.GetEntityById(effect2.TargetId);
            
            if (card2 == null)
            {
                return 1;
            }

            return LocationSorter.Compare(card1, card2);
        }
    }
}
