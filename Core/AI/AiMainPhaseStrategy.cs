using BravoNor.Core.AI.AiActions;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Decides what a player does in a main or surprise phase by adding actions to the queue.
    /// </summary>
    public abstract class AiMainPhaseStrategy
    {
        public abstract void EnqueueAiActions(int playerId, AiActionQueue queue);
    }
}
