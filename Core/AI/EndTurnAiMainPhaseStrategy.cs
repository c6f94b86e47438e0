/*
 * Queues one end-turn action for the player each time it is asked, whatever the board holds, so
 * the phase closes without any card being played or any target chosen.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Passive main/surprise-phase strategy: always ends the phase.
    /// </summary>
    public class EndTurnAiMainPhaseStrategy : AiMainPhaseStrategy
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            // The descriptor is taken from InstanceManager, not constructed.
            AiEndTurnActionDescriptor endTurn = InstanceManager.Acquire<AiEndTurnActionDescriptor>(true);
            endTurn.PlayerId = playerId;
            queue.EnqueueAction(endTurn);
        }
    }
}
