/*
 * Fetches a required list value from a serialized dictionary. A missing key and a null value both
 * throw the "Missing" SerializationException, and a value that is not a List<object> throws as
 * well.
 */
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
    public static class SerializedListGetter
    {
        public static IEnumerable<object> GetSerializedList(IDictionary<string, object> properties, string keyName)
        {
            object components;
            properties.TryGetValue(keyName, out components);
            if(components == null)
            {
                throw new SerializationException("Missing " + keyName + " key");
            }
            List<object> serializedComponents = components as List<object>;
            if(serializedComponents == null)
            {
                throw new SerializationException("Value for " + keyName + " key is not a list");
            }
            return serializedComponents;
        }
    }
}
