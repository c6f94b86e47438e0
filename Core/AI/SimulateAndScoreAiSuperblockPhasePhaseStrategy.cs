/*
 * Superblock-phase strategy that uses the simulate-and-score enqueuer with the keep-card
 * descriptor as the end action and the play-superblock-card descriptor as the play, so declining a
 * superblock card is scored alongside playing it.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulateAndScoreAiSuperblockPhasePhaseStrategy : AiSuperblockPhaseStrategy
    {
        [Inject]
        public SimulateAndScoreStrategyEnqueuer SimulateAndScoreStrategyEnqueuer { private get; set; }

        public void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            SimulateAndScoreStrategyEnqueuer.EnqueueAiActions<AiKeepSuperblockCardActionDescriptor, AiPlaySuperblockCardActionDescriptor>(playerId, queue);
        }
    }
}
