/*
 * Empty interface; all it has comes from engine Service.
 */
namespace BravoNor.Core.Services {
    public interface MulliganService : BravoNor.Engine.Service {
    }
}
