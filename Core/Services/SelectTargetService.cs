/*
 * Declares an empty interface deriving from the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface SelectTargetService : BravoNor.Engine.Service {
    }
}
