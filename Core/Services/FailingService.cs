/*
 * A service whose Process always reports UnknownFailure, whatever play it is given.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Services {
    public class FailingService : BaseService {
        public override void Process(Play play) {
            DispatchFailureDelegate(ServiceFailure.UnknownFailure);
        }
    }
}
