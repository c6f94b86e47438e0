using BravoNor.Core.AI.AiActions;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Decides which opening cards a player returns, ending with an end-mulligan action.
    /// </summary>
    public abstract class AiMulliganPhaseStrategy
    {
        public abstract void EnqueueAiActions(int playerId, AiActionQueue queue);
    }
}
