/*
 * Writes a Subtypes component's list as a fresh int list under one key, which SubtypesDeserializer
 * reads back.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine;

namespace BravoNor.Core.Serialization.Components
{
    public class SubtypesSerializer : Serializer
    {
		public const string SUBTYPES_KEY = "subtypes";

		public Dictionary<string, object> Serialize(object obj)
		{
			return new Dictionary<string, object>
			{
				{ SUBTYPES_KEY, SerializeSubtypes((Subtypes)obj) }
			};
		}

        private List<int> SerializeSubtypes(Subtypes subtypes)
		{
			List<int> serializedSubtypes = new List<int>();
			// A copy, so later changes to the component do not alter the output.
			serializedSubtypes.AddRange(subtypes.SubtypeList);
			return serializedSubtypes;
		}
	}
}
