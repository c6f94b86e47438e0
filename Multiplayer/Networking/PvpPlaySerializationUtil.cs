/*
 * Converts dtos to and from a dictionary holding base64 of the platform's serialized bytes under
 * "p". Serialize's output has the shape Deserialize reads.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpPlaySerializationUtil
	{
		[Inject]
		public ISerializationPlatform SerializationPlatform
		{
			private get;
			set;
		}

		public virtual T Deserialize<T>(Dictionary<string, object> data) where T : new()
		{
			// Throws if "p" is missing or not a string, and Convert.FromBase64String throws on
			// malformed text.
			string base64EncodedString = (string)data["p"];
			byte[] serializedData = Convert.FromBase64String(base64EncodedString);
			T dto = new T();
			SerializationPlatform.Deserialize(serializedData, dto);
			return dto;
		}

		public virtual Dictionary<string, object> Serialize(object dto)
		{
			byte[] serializedData = SerializationPlatform.Serialize(dto);
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["p"] = Convert.ToBase64String(serializedData);
			return result;
		}
	}
}
