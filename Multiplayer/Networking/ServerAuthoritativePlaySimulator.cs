/*
 * Predicts a play locally, sends it to the server, and applies it for real only after the server
 * accepts it. The prediction uses the passed play, while a clone is kept for sending and for the
 * later local processing. A failed prediction passes its failure back. A server rejection, or a
 * failed local run after acceptance, is reported as PLAY_INVALID.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class ServerAuthoritativePlaySimulator : PlaySimulator
	{
		private readonly PlayServiceProcessor ServiceProcessor;

		private readonly PvPGameConnector GameConnector;

		private readonly GameCommandSerializer Serializer;

		private readonly GamePredictor GamePredictor;

		private RemotePlayService RemoteService;

		private Play Play;

		private readonly GameStateUpdateHandler GameStateUpdateHandler;

		public ServerAuthoritativePlaySimulator(PlayServiceProcessor serviceProcessor, PvPGameConnector gameConnector, GameCommandSerializer serializer, GamePredictor gamePredictor, GameStateUpdateHandler gameStateUpdateHandler)
		{
			ServiceProcessor = serviceProcessor;
			GameConnector = gameConnector;
			Serializer = serializer;
			GamePredictor = gamePredictor;
			GameStateUpdateHandler = gameStateUpdateHandler;
		}

		public void Simulate(Play play, RemotePlayService service)
		{
			RemoteService = service;
			// The play is cloned before prediction, so the play that is sent and later processed
			// is a copy taken before the predictor runs on the original.
			Play = play.Clone();
			GamePredictor.ProcessPlay(play, HandlePredictionSuccess, HandlePredictionFailure);
		}

		private void HandlePredictionFailure(ServiceFailure failure)
		{
			RemoteService.HandlePlayFailure(failure);
		}

		private void HandlePredictionSuccess()
		{
			byte[] serializedPlay = Serializer.SerializePlay(Play);
			// The handler hears of the prediction before the send starts.
			GameStateUpdateHandler.HandlePredictionSuccess(Play);
			GameConnector.Send("Play", serializedPlay, HandleServerSuccess, HandleServerFailure);
		}

		private void HandleServerSuccess()
		{
			// The accepted clone, not the predicted original, is what the real services process.
			ServiceProcessor.Process(Play, HandleLocalServiceSuccess, HandleLocalServiceFailure);
		}

		/// <summary>
		/// The prediction starts again from the state with the accepted play applied, as after the
		/// opponent's plays.
		/// </summary>
		private void HandleLocalServiceSuccess()
		{
			GamePredictor.CopyCurrentGameState();
			RemoteService.HandlePlaySuccess();
		}

		private void HandleLocalServiceFailure(ServiceFailure serviceFailure)
		{
			// The passed failure value is not forwarded.
			SendServerOutOfSyncError();
		}

		private void HandleServerFailure()
		{
			SendServerOutOfSyncError();
		}

		private void SendServerOutOfSyncError()
		{
			RemoteService.HandlePlayFailure(ServiceFailure.PLAY_INVALID);
		}
	}
}
