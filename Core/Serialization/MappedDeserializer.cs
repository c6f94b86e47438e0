/*
 * Routes deserialization to the deserializer registered for the object's exact runtime type,
 * falling back to DefaultDeserializer when none is registered. DefaultDeserializer must be
 * assigned before any unmapped type is deserialized.
 */
using BravoNor.Core.Serialization;
using System;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
	public class MappedDeserializer : Deserializer
    {
        private readonly Dictionary<Type, Deserializer> DeserializerMap = new Dictionary<Type, Deserializer>();
		public Deserializer DefaultDeserializer;
		
		public void MapDeserializer<T>(Deserializer deserializer)
		{
			// Registering a type again replaces its deserializer.
			DeserializerMap[typeof(T)] = deserializer;
		}
		
		public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
		{
			GetDeserializerForObject(objectToPopulate).Deserialize(objectToPopulate, properties);
		}

        private Deserializer GetDeserializerForObject(object objectToPopulate)
        {
            var objectType = objectToPopulate.GetType();
            Deserializer deserializer;
            DeserializerMap.TryGetValue(objectType, out deserializer);
            return deserializer ?? DefaultDeserializer;
        }
	}
}
