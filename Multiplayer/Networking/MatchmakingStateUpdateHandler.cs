/*
 * Host callbacks for matchmaking and challenges. The networking variants receive the server's
 * error DTO and HandleError receives a GameError. HandleMatchMade, HandleImHereStart and
 * HandleMakeMatchError take no arguments.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// The host's callbacks for matchmaking and challenges.
	/// </summary>
	public interface MatchmakingStateUpdateHandler
	{
		void HandleMatchMade();

		void HandleImHereStart();

		void HandleMakeMatchError();

		void HandleError(GameError error);

		void HandleMakeMatchNetworkingError(ServerErrorResponseDto serverError);

		void HandleMatchPollingError(ServerErrorResponseDto serverError);

		void HandleImHereError(ServerErrorResponseDto serverError);

		void HandleCreateChallengeError(ServerErrorResponseDto serverError);
	}
}
