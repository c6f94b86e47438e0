using System.Collections.Generic;
using System.Text;

namespace BravoNor.Engine.Utilities
{
    public static class DictionaryUtilities
    {
        /// <summary>
        /// "{key: value, key: value}" in the dictionary's order.
        /// </summary>
        public static string ToDebugString<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
        {
            StringBuilder builder = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                builder.Append(pair.Key).Append(": ").Append(pair.Value);
                first = false;
            }
            return builder.Append("}").ToString();
        }
    }
}
