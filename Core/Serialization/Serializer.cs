using System.Collections.Generic;
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Serialization
{
    public interface Serializer
    {
        /// <summary>
        /// Serializes an object as a dictionary of {'key':'value'} pairs.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <returns>A dictionary containing the object serialized.</returns>
        Dictionary<string, object> Serialize(object obj);
    }
}
