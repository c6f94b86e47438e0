/*
 * Surprise-phase strategy that runs the simulate-and-score enqueuer with the plain play-card and
 * end-turn descriptors, whatever the faction configuration says about reserving surprise cards.
 */
using BravoNor.Core.AI.AiActions;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulateAndScoreAiSurprisePhaseStrategy : AiMainPhaseStrategy
    {
        [Inject]
        public SimulateAndScoreStrategyEnqueuer SimulateAndScoreStrategyEnqueuer { private get; set; }

        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            SimulateAndScoreStrategyEnqueuer.EnqueueAiActions<AiEndTurnActionDescriptor, AiPlayCardActionDescriptor>(playerId, queue);
        }
    }
}
