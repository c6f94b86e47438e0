/*
 * Adds a group of triggered effects either to a plain list or after the current group of an effect
 * collection, under two strategies. The simple grouper passes effects through unchanged. The
 * bookended grouper first wraps the group with ability start and end effects made for the given
 * effect entity, so [E1, E2] becomes [Start, E1, E2, End]. It skips the wrapping when any effect
 * in the group is in its choose-target phase. Both bookended overloads modify the caller's effects
 * list before adding it.
 */
using BravoNor.Core.Utilities;
using System.Collections.Generic;
using BravoNor.Engine;


namespace BravoNor.Core.Systems.Utilities {
    public interface TriggeredEffectGrouper
    {
        void AddGroup(List<Effect> groupEffects, List<Effect> effects, int effectEntityId);

        void AddGroup(EffectCollection effectCollection, List<Effect> effects, int effectEntityId);
    }

    public class SimpleTriggeredEffectGrouper : TriggeredEffectGrouper {
        public void AddGroup(List<Effect> groupEffects, List<Effect> effects, int effectEntityId) {
            groupEffects.AddRange(effects);
        }

        public void AddGroup(EffectCollection effectCollection, List<Effect> effects, int effectEntityId) {
            effectCollection.AddAfterCurrentGroup(effects);
        }
    }

    public class BookendedTriggeredEffectGrouper : TriggeredEffectGrouper {
        [Inject]
        public EffectCreator EffectCreator { private get; set; }
        [Inject]
        public GameStateUtils GameStateUtils { private get; set; }

        /// <summary>
        /// The bookends are inserted into the caller's list itself, so the caller sees the wrapped
        /// group too.
        /// </summary>
        public void AddGroup(List<Effect> groupEffects, List<Effect> effects, int effectEntityId) {
            ProcessEffectGroup(effects, effectEntityId);
            groupEffects.AddRange(effects);
        }

        public void AddGroup(EffectCollection effectCollection, List<Effect> effects, int effectEntityId) {
            ProcessEffectGroup(effects, effectEntityId);
            effectCollection.AddAfterCurrentGroup(effects);
        }

        public void ProcessEffectGroup(List<Effect> effects, int effectEntityId) {
            // One effect still choosing targets is enough to leave the whole group without start
            // and end effects.
            if (!NeedsToChooseTargets(effects)) {
                AddBookendEffects(effects, effectEntityId);
            }
        }
        
        private bool NeedsToChooseTargets(List<Effect> effects) {
            for(var i = 0; i < effects.Count; ++i) {
                var effect = effects[i];
                if(GameStateUtils.IsEffectChooseTargetPhase(effect)) {
                    return true;
                }
            }
            return false;
        }

        private void AddBookendEffects(List<Effect> effects, int effectEntityId) {
            var startEffect = EffectCreator.CreateAbilityStartEffect(effectEntityId);
            var endEffect = EffectCreator.CreateAbilityEndEffect(effectEntityId);
            // Start goes to index 0 and End to the tail, so the bookends enclose the effects in
            // their existing order.
            effects.Insert(0, startEffect);
            effects.Add(endEffect);
        }
    }
}
