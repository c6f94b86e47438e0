/*
 * Sends a play straight to the opponent on the "Play" channel and reports success at once. It does
 * no local simulation, uses no simulator and waits for no reply from the connector.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteHorribleFailureService : BaseService, HorribleFailureService, Service
	{
		[Inject]
		public PvPGameConnector GameConnector
		{
			private get;
			set;
		}

		[Inject]
		public ISerializationPlatform Serializer
		{
			private get;
			set;
		}

		public override void Process(Engine.Dtos.Play play)
		{
			Engine.Dtos.GameCommandDto message = new Engine.Dtos.GameCommandDto
			{
				Play = play
			};
			byte[] bytes = Serializer.Serialize(message);
			GameConnector.Send("Play", bytes);
			DispatchSuccessDelegate();
		}
	}
}
