/*
 * Computes a player's new Elo from both ratings, a K value and the result.
 */
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Utilities
{
    public interface EloCalculator
    {
        int CalculatePlayerElo(int playerElo, int opponentElo, int kValue, MatchResult result);
    }
}
