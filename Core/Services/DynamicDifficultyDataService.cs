/*
 * Returns the difficulty configuration matching a player's Elo rating.
 */
namespace BravoNor.Core.Services
{
    public interface DynamicDifficultyDataService
    {
        DynamicDifficultyConfig GetDifficultyConfig(int playerElo);
    }
}
