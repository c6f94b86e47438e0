/*
 * Answers a superblock prompt with one keep-card action for the player, whatever superpower was
 * drawn.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Passive superblock strategy: keeps the drawn superpower in hand.
    /// </summary>
    public class KeepCardAiSuperblockPhasePhaseStrategy : AiSuperblockPhaseStrategy
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            // The descriptor is taken from InstanceManager, not constructed.
            AiKeepSuperblockCardActionDescriptor keepCard = InstanceManager.Acquire<AiKeepSuperblockCardActionDescriptor>(true);
            // The player id tells which player keeps the card.
            keepCard.PlayerId = playerId;
            queue.EnqueueAction(keepCard);
        }
    }
}
