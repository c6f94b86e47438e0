/*
 * Chooses which strategy object the AI uses for each game phase, given the player id.
 */
using BravoNor.Core.AI.AiActions;

namespace BravoNor.Core.AI
{
    public interface AiStrategyDecider
    {
        AiMulliganPhaseStrategy ChooseMulliganPhaseStrategy(int playerId);

        AiMainPhaseStrategy ChooseMainPhaseStrategy(int playerId);

        /// <summary>
        /// The surprise phase returns the same strategy type as the main phase.
        /// </summary>
        AiMainPhaseStrategy ChooseSurprisePhaseStrategy(int playerId);

        AiSuperblockPhaseStrategy ChoosePlaySuperblockStrategy(int playerId);

        AiSelectTargetStrategy ChooseSelectTargetStrategy(int playerId);
    }
}
