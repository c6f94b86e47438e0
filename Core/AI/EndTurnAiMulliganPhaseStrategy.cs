/*
 * Answers each mulligan prompt with one end-mulligan action for the player and no mulligan-card
 * actions, so no opening card is ever returned.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Keeps the whole opening hand and ends the mulligan.
    /// </summary>
    public class EndTurnAiMulliganPhaseStrategy : AiMulliganPhaseStrategy
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            AiEndMulliganActionDescriptor endMulligan = InstanceManager.Acquire<AiEndMulliganActionDescriptor>(true);
            // The player id marks whose mulligan this action closes.
            endMulligan.PlayerId = playerId;
            queue.EnqueueAction(endMulligan);
        }
    }
}
