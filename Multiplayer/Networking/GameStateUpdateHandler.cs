/*
 * Interface through which the PvP networking code reports to its host. Each error callback pairs a
 * GameError with the server's error DTO. HandleFailure carries a ServiceFailure, and
 * HandlePredictionSuccess carries the Play concerned.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// The host's callbacks for a PvP game in progress.
	/// </summary>
	public interface GameStateUpdateHandler
	{
		void HandleGameInitialized();

		void HandleGameInitializationError(GameError error, ServerErrorResponseDto serverError);

		void HandleSendPlayError(GameError error, ServerErrorResponseDto serverError);

		void HandleMessagePollError(GameError error, ServerErrorResponseDto serverError);

		void HandleFailure(ServiceFailure failure);

		void HandleDuplicatePlayReceived();

		void HandleGameStateUpdated();

		void HandleOpponentGameStateInvalid();

		void HandlePredictionSuccess(Play play);
	}
}
