/*
 * Declares the AI's tuning settings, such as search depths, turn counts, surprise-card reservation
 * and an abort time limit, plus a factory that picks them per faction.
 */
using BravoNor.Engine;

namespace BravoNor.Core.AI
{
    public interface AiConfiguration
    {
        int GetMaxSimulationDepthForScoredPlays();
        int GetMaxSimulationDepthForScoredTargeting();
        int GetMaxPlaysToLookAhead();
        int GetNumberOfTurnsToFinishBeforeScoringPlays();
        int GetNumberOfTurnsToFinishBeforeScoringTargets();
        bool ReserveSurpriseCards();
        bool IsDeckStrippingEnabled();
        float GetSecondsBeforeAbortingCalculation();
    }

    public interface AiConfigurationFactory
    {
        /// <summary>
        /// Returns the configuration an AI of the given faction should use.
        /// </summary>
        AiConfiguration GetAiConfigurationForFaction(FactionType faction);
    }
}
