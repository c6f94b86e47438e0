/*
 * Empty interface; every member comes from the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface StartGameService : BravoNor.Engine.Service {
    }
}
