// Stands in for MiniJSON (the small Unity JSON reader/writer): hands on to System.Text.Json. Objects come back as
// Dictionary<string, object>, arrays as List<object>, whole numbers as boxed int (long when too big for int),
// other numbers as double; malformed input gives null. Serialize writes dictionaries, lists, strings, numbers,
// bools and null; enums and anything else by their ToString() as a string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                // Input nested deeper than 64 levels makes JsonDocument.Parse throw, so this stub
                // returns null where MiniJSON's recursive parser has no depth limit.
                using (var document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var property in element.EnumerateObject())
                    {
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    // A whole number that fits in int comes back as boxed int in this stub, unlike
                    // MiniJSON, which gives long for each whole number.
                    if (element.TryGetInt32(out i))
                    {
                        return i;
                    }
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string s)
            {
                writer.WriteStringValue(s);
            }
            else if (value is bool b)
            {
                writer.WriteBooleanValue(b);
            }
            else if (value is Enum)
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (value is IDictionary dictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable enumerable)
            {
                // Any IEnumerable becomes an array here, while MiniJSON writes only an IList as an
                // array and anything else as its ToString() string.
                writer.WriteStartArray();
                foreach (var item in enumerable)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else if (value is float f)
            {
                writer.WriteNumberValue(f);
            }
            else if (value is double d)
            {
                writer.WriteNumberValue(d);
            }
            else if (value is decimal m)
            {
                writer.WriteNumberValue(m);
            }
            else if (value is ulong ul)
            {
                writer.WriteNumberValue(ul);
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
