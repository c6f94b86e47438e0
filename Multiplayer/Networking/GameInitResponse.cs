/*
 * Holds the two serialized strings of a game-init reply, read by key from a JSON dictionary, and
 * reports whether both are usable.
 */
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	public class GameInitResponse
	{
		public const string ENTITY_MODEL_KEY = "entityModel";

		public const string RNG_SEED_DATA_KEY = "rngSeedData";

		public string SerializedRngSeedData;

		public string SerializedEntityModel;

		public void SetData(Dictionary<string, object> data)
		{
			JsonValueProvider jsonValueProvider = new JsonValueProvider(data);
			SerializedRngSeedData = jsonValueProvider.GetValue<string>("rngSeedData");
			SerializedEntityModel = jsonValueProvider.GetValue<string>("entityModel");
		}

		/// <summary>
		/// Both strings must be non-null and non-empty, but their content is not checked here, so
		/// bad base64 only fails later when it is decoded.
		/// </summary>
		public bool IsValid()
		{
			if (string.IsNullOrEmpty(SerializedRngSeedData))
			{
				return false;
			}
			if (string.IsNullOrEmpty(SerializedEntityModel))
			{
				return false;
			}
			return true;
		}
	}
}
