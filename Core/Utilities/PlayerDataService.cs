/*
 * Looks up a player's deck data by player id and deck id.
 */
namespace BravoNor.Core.Utilities
{
    public interface PlayerDataService
    {
        DeckData GetDeckData(string playerId, string deckId);
    }
}
