/*
 * Restores only the base value of a ModifiableInt; its key string is declared here and matches
 * ModifiableIntSerializer's.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Core.Serialization.Components.Data
{
	public class ModifiableIntDeserializer : Deserializer
	{
		public const string BASE_VALUE_KEY = "BaseValue";

		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			int baseValue = (int)properties[BASE_VALUE_KEY];
			((ModifiableInt)objectToPopulate).BaseValue = baseValue;
		}
	}
}
