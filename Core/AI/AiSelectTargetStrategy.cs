using BravoNor.Core.AI.AiActions;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Decides which target a player chooses for a pending target prompt.
    /// </summary>
    public abstract class AiSelectTargetStrategy
    {
        public abstract void EnqueueActions(int playerId, ChooseTargetBlockingEffect blockingEffect, AiActionQueue actionQueue);
    }
}
