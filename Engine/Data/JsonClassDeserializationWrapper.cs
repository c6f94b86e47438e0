using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BravoNor.Engine.Data
{
    /// <summary>
    /// Reads a JSON object into a new instance of a class: public fields and properties by name, in any case;
    /// numbers may come as strings. Malformed JSON throws.
    /// </summary>
    public class JsonClassDeserializationWrapper
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };

        public virtual object Deserialize(Type type, string json)
        {
            return JsonSerializer.Deserialize(json, type, Options);
        }
    }
}
