/*
 * Empty interface that adds no members to engine Service.
 */
namespace BravoNor.Core.Services {
    public interface ForceEndTurnService : BravoNor.Engine.Service {
    }
}
