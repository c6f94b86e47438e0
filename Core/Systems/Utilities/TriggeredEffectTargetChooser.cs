using BravoNor.Core.Utilities;
using System.Collections.Generic;
using BravoNor.Engine.Components;


namespace BravoNor.Core.Systems.Utilities {
    /// <summary>
    /// Trims a target list to the filter's target count by discarding random entries, and only for
    /// filters using SelectRandom.
    /// </summary>
    public class TriggeredEffectTargetChooser {
        [Inject]
        public MtRandom Rng { private get; set; }

        public virtual void ChooseTargets(TargetEntityFilter targetFilter, IList<int> targets) {
            if (targetFilter.SelectionType == TargetSelectionType.SelectRandom) {
                ChooseRandomTargets(targets, targetFilter.NumTargets);
            }
        }

        private void ChooseRandomTargets(IList<int> targets, int numTargets) {
            // Entries are removed until at most numTargets remain; 5 targets with numTargets 2
            // removes 3, and numTargets 0 or less empties the list.
            while (targets.Count > numTargets) {
                var index = Rng.Next(targets.Count);
                targets.RemoveAt(index);
            }
        }
    }
}
