/*
 * Rebuilds an EffectValueDescriptor's destination-to-source map from a dictionary of enum names,
 * as written by EffectValueDescriptorSerializer. A missing or non-dictionary map leaves the
 * descriptor unchanged; otherwise each name pair is parsed back into EffectValue members.
 */
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using System.Collections;
using System.Collections.Generic;
using System;

namespace BravoNor.Core.Serialization.Components
{
	public class EffectValueDescriptorDeserializer : Deserializer
	{
		/// <summary>
		/// A private copy of the serializer's key string; the two must stay equal.
		/// </summary>
		private const string MAP_KEY = "DestToSourceMap";

		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			EffectValueDescriptor component = (EffectValueDescriptor)objectToPopulate;
			Dictionary<string, object> serializedMap = GetSerializedMap(properties);

			if (serializedMap != null)
			{
				ParseMapValues(serializedMap, component);
			}
		}

		private static void ParseMapValues(Dictionary<string, object> serializedMap, EffectValueDescriptor descriptor)
		{
			foreach (string serializedDestEnum in serializedMap.Keys)
			{
				// Enum.Parse throws ArgumentException on a name that is not an EffectValue member.
				EffectValue destEnum = (EffectValue)Enum.Parse(typeof(EffectValue), serializedDestEnum);
				EffectValue sourceEnum = (EffectValue)Enum.Parse(typeof(EffectValue), (string)serializedMap[serializedDestEnum]);
				descriptor.DestToSourceMap[destEnum] = sourceEnum;
			}
		}

		private static Dictionary<string, object> GetSerializedMap(IDictionary<string, object> properties)
		{
			object value;
			properties.TryGetValue(MAP_KEY, out value);
			return value as Dictionary<string, object>;
		}
	}
}
