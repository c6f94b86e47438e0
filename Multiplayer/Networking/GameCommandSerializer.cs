/*
 * Wraps a play in a GameCommandDto and turns it into bytes through the injected serialization
 * platform.
 */
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class GameCommandSerializer
	{
		[Inject]
		public ISerializationPlatform Serializer
		{
			private get;
			set;
		}

		public byte[] SerializePlay(Play play)
		{
			GameCommandDto command = new GameCommandDto
			{
				Play = play
			};
			return Serializer.Serialize(command);
		}
	}
}
