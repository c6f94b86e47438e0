/*
 * Writes an EffectValueDescriptor's destination-to-source map as a dictionary whose keys and
 * values are enum member names, which EffectValueDescriptorDeserializer parses back with
 * Enum.Parse.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Serialization.Components
{
	public class EffectValueDescriptorSerializer : Serializer
	{
		public const string MAP_KEY = "DestToSourceMap";

		public Dictionary<string, object> Serialize(object obj)
		{
			return new Dictionary<string, object>
			{
				{ MAP_KEY, SerializeDestToSourceMap((EffectValueDescriptor)obj) }
			};
		}

		private object SerializeDestToSourceMap(EffectValueDescriptor effectValueDescriptor)
		{
			Dictionary<string, object> serializedMap = new Dictionary<string, object>();
			foreach (KeyValuePair<EffectValue, EffectValue> keyValuePair in effectValueDescriptor.DestToSourceMap)
			{
				// Names are stored rather than numbers, so renaming an EffectValue member breaks
				// reading stored data, while reordering members does not.
				serializedMap[keyValuePair.Key.ToString()] = keyValuePair.Value.ToString();
			}
			return serializedMap;
		}
	}
}
