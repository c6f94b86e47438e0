/*
 * Declares the float weights the AI uses to score a game state: card, fighter, sun, hero life,
 * lane and team-up position values, plus mulligan thresholds and tag values.
 */
using BravoNor.Core.Serialization;
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Core.Utilities;

namespace BravoNor.Core.AI
{
    public interface AiGameStateScoringValues
    {
        // Card Values
        float GetFighterValueAdd(int guid);
        float GetFighterValueMult(int guid);
        float GetHandValueAdd(int guid);
        float GetHandValueMult(int guid);
        float GetOpponentCardInHandValue();

        // Fighter Values
        float GetFighterHealthValue(int health);
        float GetFighterAttackValue(int attack);

        // Sun count Values
        float GetCardSunValue(int sunCount);

        // Hero Values
        float GetHeroLifeValue(int lifeLeft);

        // Lane Bonus Values
        float GetHighgroundLaneMultiplier();
        float GetHighgroundLaneIndexPenalty();
        float GetGrassLaneMultiplier();
        float GetGrassLaneIndexPenalty();
        float GetWaterLaneMultiplier();
        float GetWaterLaneIndexPenalty();

        // Team-Up Position Bonus
        float GetAttackBonusForTeamupPosition(int orderInLane);
        float GetHealthBonusForTeamupPosition(int orderInLane);

        float GetMulliganThresholdForKeepingHand();

        float FindMulliganValueForTag(string tag);

        /// <summary>
        /// Callers can test a tag here before looking up its value through FindMulliganValueForTag.
        /// </summary>
        bool HasMulliganValueForTag(string tag);

        int GetDummyGravestoneAttackHealthStat();
    }
}
