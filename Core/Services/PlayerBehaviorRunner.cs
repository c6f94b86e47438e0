/*
 * Starts play for a player id, then updates it, reporting a bool on each update.
 */
namespace BravoNor.Core.Services
{
    public interface PlayerBehaviorRunner
    {
        void StartPlay(int playerId);

        bool UpdatePlay();
    }
}
