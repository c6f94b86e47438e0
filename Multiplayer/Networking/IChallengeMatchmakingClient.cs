/*
 * Challenge entry point: it takes the other player's id and returns nothing.
 */
namespace BravoNor.Multiplayer.Networking
{
	public interface IChallengeMatchmakingClient
	{
		void CreateChallengeAsync(string otherPlayerId);
	}
}
