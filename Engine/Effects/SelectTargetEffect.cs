using System.Collections.Generic;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// The target a player chose for a ChooseTargetBlockingEffect, for the given targeting phase.
    /// </summary>
    public class SelectTargetEffect : Effect
    {
        public TargetingPhase Phase;
        public int OrderInLane;
        public List<int> TargetIds = new List<int>();

        public void AddTarget(int targetId)
        {
            TargetIds.Add(targetId);
        }

        public List<int> GetTargetsAsList()
        {
            return TargetIds;
        }
    }
}
