/*
 * Adds the AI's superblock-phase actions for a player to an action queue.
 */
using BravoNor.Core.AI.AiActions;

namespace BravoNor.Core.AI
{
    public interface AiSuperblockPhaseStrategy
    {
        void EnqueueAiActions(int playerId, AiActionQueue queue);
    }
}
