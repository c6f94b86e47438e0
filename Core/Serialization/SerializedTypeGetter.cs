/*
 * Resolves serialized type names to Type objects through a replaceable static Cache. The default
 * NullTypeCache stores nothing and calls Type.GetType on every request. When no type matches, it
 * throws TypeNotFoundException with the type string as the message.
 */
using System;
using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
    public static class SerializedTypeGetter
    {
        public static Type GetTypeFromSerializedState(IDictionary<string, object> serializedObject)
        {
            // A missing $type key throws KeyNotFoundException from the indexer, and a non-string
            // value fails the cast.
            return GetTypeFromTypeString((string)serializedObject[ReferenceTypeSerializer.TYPE_KEY]);
        }

        public static Type GetTypeFromTypeString(string typeString)
        {
            return Cache.GetAndAddTypeFromString(typeString);
        }

        private class NullTypeCache : TypeCache
        {
            public Type GetAndAddTypeFromString(string typeString)
            {
                var type = Type.GetType(typeString);
                if(type == null)
                {
                    throw new TypeNotFoundException(typeString);
                }
                return type;
            }
        }

        public interface TypeCache
        {
            Type GetAndAddTypeFromString(string typeString);
        }

        /// <summary>
        /// Assigning another TypeCache here changes type resolution for every caller.
        /// </summary>
        public static TypeCache Cache = new NullTypeCache();
    }
}
