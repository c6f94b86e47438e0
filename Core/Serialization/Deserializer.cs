using System.Collections.Generic;

namespace BravoNor.Core.Serialization
{
    public interface Deserializer
    {
        /// <summary>
        /// Deserializes a dictionary of {'key':'value'} pairs into an initialized DTO object.
        /// </summary>
        /// <param name="objectToPopulate">The object whose properties we want to populate.</param>
        /// <param name="properties">The dictionary containing the serialized objects to put into the object.</param>
        void Deserialize(object objectToPopulate, Dictionary<string, object> properties);
    }
}
