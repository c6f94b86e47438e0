/*
 * Declares an empty interface extending the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface EndTurnService : BravoNor.Engine.Service {
    }
}
