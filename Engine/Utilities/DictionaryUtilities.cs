using System.Collections.Generic;
using System.Linq;

namespace BravoNor.Engine.Utilities
{
    public static class DictionaryUtilities
    {
        /// <summary>
        /// "{key: value, key: value}" in the dictionary's order.
        /// </summary>
        public static string ToDebugString<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
        {
            return "{" + string.Join(", ", dictionary.Select(pair => pair.Key + ": " + pair.Value)) + "}";
        }
    }
}
