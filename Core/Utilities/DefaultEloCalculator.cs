/*
 * Computes a player's new Elo rating from both ratings, a K factor and the match result. It uses
 * the logistic expected score with base 10 and scale 400, then clamps the result to [MIN_ELO,
 * MAX_ELO].
 */
using System;

namespace BravoNor.Core.Utilities
{
    public class DefaultEloCalculator : EloCalculator
    {
        public const float WIN_SCORING_POINTS = 1f;
        public const float LOSS_SCORING_PONTS = 0f;
        public const float TIE_SCORING_POINTS = 0.5f;
        public const int MIN_ELO = 100;
        public const int MAX_ELO = 2100;

        public int CalculatePlayerElo(int playerElo, int opponentElo, int kValue, MatchResult result)
        {
            // The cast truncates toward zero, so 1015.9 becomes 1015.
            return (int) CalculatePlayerEloFloat(playerElo, opponentElo, kValue, result);
        }

        /// <summary>
        /// Example: equal ratings of 1000 give exponent 0 and win probability 1/(1+1) = 0.5. With K
        /// 32, a win yields 1000 + 32*(1 - 0.5) = 1016, a tie 1000 and a loss 984.
        /// </summary>
        private float CalculatePlayerEloFloat(float playerElo, float opponentElo, int kValue, MatchResult result)
        {
            // calculate exponent value
            var exponent = (opponentElo - playerElo)/400f;
            
            // calculate probability of the player winning
            var playerProbability = 1/(float) (Math.Pow(10, exponent) + 1);            
            
            // calculate scoring points
            var scoringPoints = CalculateScoringPoints(result);
            
            // calculate new elo
            var newElo = playerElo + kValue*(scoringPoints - playerProbability);
            // Clamping keeps ratings inside [100, 2100] whatever the K value is: a 110 player who
            // loses with K 32 against an equal opponent drops to 94 and is raised back to 100.
            newElo = Math.Max(MIN_ELO, newElo);
            newElo = Math.Min(MAX_ELO, newElo);
            
            return newElo;
        }

        private float CalculateScoringPoints(MatchResult result)
        {
            switch (result)
            {
                case MatchResult.Loss:
                    return LOSS_SCORING_PONTS;
                case MatchResult.Win:
                    return WIN_SCORING_POINTS;
                // Any result other than Loss or Win, including unlisted enum values, scores as a
                // tie.
                default:
                    return TIE_SCORING_POINTS;
            }
        }
    }
}
