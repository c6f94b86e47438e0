/*
 * Main-phase strategy that hands off to RandomStrategyEnqueuer, which queues an end-turn action
 * when no play is valid and otherwise queues one play chosen at random.
 */
using BravoNor.Core.AI.AiActions;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class PlayRandomCardOrEndTurnAiMainPhaseStrategy : AiMainPhaseStrategy
    {
        [Inject]
        public RandomStrategyEnqueuer RandomStrategyEnqueuer { private get; set; }

        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {
            RandomStrategyEnqueuer.EnqueueAiActions<AiEndTurnActionDescriptor, AiPlayCardActionDescriptor>(playerId, queue);
        }
    }
}
