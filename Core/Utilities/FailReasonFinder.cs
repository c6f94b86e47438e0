/*
 * Reports the first failure recorded in the shared FailReasonModel, or ServiceFailure.None when
 * none is recorded.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    public class FailReasonFinder : FindFailure
    {
        [Inject]
        public FailReasonModel FailModel { private get; set; }

        public ServiceFailure FindFailure()
        {
            var failures = FailModel.FailureReasons;
            if (failures.Count <= 0)
            {
                return ServiceFailure.None;
            }

            // Only the earliest recorded failure is reported, even when several were added.
            return failures[0];
        }
    }
}
