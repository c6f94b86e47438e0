/*
 * Builds the serialized join-game request. The ticket goes into a command DTO, that DTO is
 * serialized as bytes inside a PvP envelope tagged Command/JoinGame, and the envelope is
 * serialized again.
 */
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class JoinRequestBuilder
	{
		private readonly ISerializationPlatform SerializationPlatform;

		public JoinRequestBuilder(ISerializationPlatform serializationPlatform)
		{
			SerializationPlatform = serializationPlatform;
		}

		public byte[] BuildJoinGameRequest(string ticket)
		{
			var dto = new JoinGameWithTicketCommandDto()
			{
				Ticket = ticket
			};

			var envelope = new PvpEnvelopeMessage()
			{
				Type = "Command",
				DataType = "JoinGame",
				Data = SerializationPlatform.Serialize(dto)
			};

			return SerializationPlatform.Serialize(envelope);
		}
	}
}
