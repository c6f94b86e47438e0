/*
 * Empty interface; every member comes from the engine's Service type.
 */
namespace BravoNor.Core.Services {
    public interface EndSuperblockService : BravoNor.Engine.Service {
    }
}
