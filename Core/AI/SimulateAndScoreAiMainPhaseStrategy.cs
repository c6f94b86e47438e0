/*
 * Main-phase strategy that looks up the player's faction configuration to decide whether surprise
 * cards may be held back. It then calls the simulate-and-score enqueuer with either the
 * play-or-save surprise descriptor or the plain play-card descriptor, and in both cases uses the
 * ordinary end-turn descriptor.
 */
using BravoNor.Core.AI.AiActions;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class SimulateAndScoreAiMainPhaseStrategy : AiMainPhaseStrategy
    {
        [Inject]
        public SimulateAndScoreStrategyEnqueuer SimulateAndScoreStrategyEnqueuer { private get; set; }

        [Inject]
        public AiConfigurationFactory AiConfigurationFactory { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }


        public override void EnqueueAiActions(int playerId, AiActionQueue queue)
        {

            FactionType faction = FactionUtils.GetFactionType(EntityModel, playerId);
            AiConfiguration configuration = AiConfigurationFactory.GetAiConfigurationForFaction(faction);
            // When the configuration reserves surprise cards, each candidate play is wrapped in a
            // descriptor that can also choose to save a surprise card, instead of always playing
            // it.
            if (configuration.ReserveSurpriseCards())
            {
                SimulateAndScoreStrategyEnqueuer.EnqueueAiActions<AiEndTurnActionDescriptor, AiPlayOrSaveSurpriseCardActionDescriptor>(playerId, queue);
            }
            else
            {
                SimulateAndScoreStrategyEnqueuer.EnqueueAiActions<AiEndTurnActionDescriptor, AiPlayCardActionDescriptor>(playerId, queue);
            }
        }
    }
}
