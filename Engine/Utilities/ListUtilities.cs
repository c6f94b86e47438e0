using System.Collections;
using System.Linq;

namespace BravoNor.Engine.Utilities
{
    public static class ListUtilities
    {
        /// <summary>
        /// The items' strings joined by the separator; an empty string for a null list.
        /// </summary>
        public static string ListToString(IEnumerable list, string separator)
        {
            return list == null ? string.Empty : string.Join(separator, list.Cast<object>());
        }
    }
}
