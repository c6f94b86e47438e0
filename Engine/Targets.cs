using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Targets chosen for an effect entity, with the order in the lane a played card goes to.
    /// </summary>
    public abstract class Targets : BaseComponent
    {
        public List<int> TargetIds = new List<int>();
        public int OrderInLane;

        public void AddTargets(IEnumerable<int> targetIds)
        {
            TargetIds.AddRange(targetIds);
        }

        /// <summary>
        /// Gives -1 when there is no target.
        /// </summary>
        public int GetFirstTarget()
        {
            return TargetIds.Count > 0 ? TargetIds[0] : -1;
        }
    }
}
