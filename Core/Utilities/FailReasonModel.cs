/*
 * Holds the failure reasons collected during a check. Validators append to the list, and
 * FailReasonFinder reads its first entry.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class FailReasonModel
    {
        public readonly PoolableList<ServiceFailure> FailureReasons = new PoolableList<ServiceFailure>();

        public void Reset()
        {
            // Clears contents only. The readonly field keeps the same list instance for its whole
            // lifetime.
            FailureReasons.Clear();
        }
    }
}
