/*
 * Empty interface that adds nothing to the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface ConcedeService : BravoNor.Engine.Service {
    }
}
