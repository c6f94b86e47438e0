using System.Collections;
using System.Text;

namespace BravoNor.Engine.Utilities
{
    public static class ListUtilities
    {
        /// <summary>
        /// The items' strings joined by the separator; an empty string for a null list.
        /// </summary>
        public static string ListToString(IEnumerable list, string separator)
        {
            if (list == null)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            bool first = true;
            foreach (object item in list)
            {
                if (!first)
                {
                    builder.Append(separator);
                }
                builder.Append(item);
                first = false;
            }
            return builder.ToString();
        }
    }
}
