/*
 * Writes a ModifiableInt as a one-key dictionary holding only its base value, which
 * ModifiableIntDeserializer reads back; no other state is stored.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components.Data;

namespace BravoNor.Core.Serialization.Components.Data
{
    public class ModifiableIntSerializer : Serializer
    {
        public const string BASE_VALUE_KEY = "BaseValue";

        public virtual Dictionary<string, object> Serialize(object obj)
        {
            ModifiableInt current = (ModifiableInt)obj;
            return new Dictionary<string, object>
            {
                { BASE_VALUE_KEY, current.BaseValue }
            };
        }
    }
}
