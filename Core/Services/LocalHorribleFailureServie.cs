/*
 * A service whose Process always reports MulliganCardRequired, whatever play it receives.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Services {
    public class LocalHorribleFailureServie : BaseService, HorribleFailureService {
        public override void Process(Play play) {
            DispatchFailureDelegate(ServiceFailure.MulliganCardRequired);
        }
    }
}
