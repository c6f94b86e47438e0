/*
 * Declares an empty interface deriving from the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface EndMulliganService : BravoNor.Engine.Service {
    }
}
