/*
 * Processes a play locally and forwards it to the opponent only if that succeeds. Simulate keeps
 * the calling service for the callbacks. On local failure nothing is sent and the failure goes
 * back to that service.
 */
using BravoNor.Core.Serialization;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class ClientAuthoritativePlaySimulator : PlaySimulator
	{
		private readonly PlayServiceProcessor ServiceProcessor;

		private readonly PvPGameConnector GameConnector;

		private readonly GameCommandSerializer Serializer;

		private byte[] SerializedPlay;

		private RemotePlayService Service;

		public ClientAuthoritativePlaySimulator(PlayServiceProcessor serviceProcessor, PvPGameConnector gameConnector, GameCommandSerializer serializer)
		{
			ServiceProcessor = serviceProcessor;
			GameConnector = gameConnector;
			Serializer = serializer;
		}

		public void Simulate(Play play, RemotePlayService service)
		{
			// The play is serialized before processing, so the bytes sent later are the play as it
			// was passed in.
			SerializedPlay = Serializer.SerializePlay(play);
			Service = service;
			SimulatePlay(play);
		}

		private void SimulatePlay(Play play)
		{
			ServiceProcessor.Process(play, HandleServiceSuccess, HandleServiceFailure);
		}

		private void HandleServiceFailure(ServiceFailure failure)
		{
			Service.HandlePlayFailure(failure);
		}

		private void HandleServiceSuccess()
		{
			GameConnector.Send("Play", SerializedPlay);
			Service.HandlePlaySuccess();
		}
	}
}
