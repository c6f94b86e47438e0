/*
 * Appends subtype ints from the serialized list to a Subtypes component, and does nothing when the
 * key is missing or its value is not a List<object>.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using System.Collections;
using BravoNor.Core.Serialization;

namespace BravoNor.Core.Serialization.Components
{
    public class SubtypesDeserializer : Deserializer
    {
		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			IEnumerable<object> serializedSubtypes = GetSubtypes(properties);
			if (serializedSubtypes != null)
			{
				Subtypes deserializedSubtypes = (Subtypes)objectToPopulate;
				// Each item is unboxed as int, so any other element type throws
				// InvalidCastException; subtypes already present are kept.
				foreach (int subtype in serializedSubtypes)
				{
					deserializedSubtypes.SubtypeList.Add(subtype);
				}
			}
		}

		private IEnumerable<object> GetSubtypes(IDictionary<string, object> properties)
		{
			object value;
			properties.TryGetValue(SubtypesSerializer.SUBTYPES_KEY, out value);
			return value as List<object>;
		}
    }
}
