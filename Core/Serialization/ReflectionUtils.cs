/*
 * Detects const fields, which are literal fields; a field is never both literal and readonly, so
 * readonly fields do not match.
 */
using System.Reflection;

namespace BravoNor.Core.Serialization
{
    public class ReflectionUtils
    {
        public static bool IsConstField(FieldInfo field)
        {
            return field.IsLiteral && !field.IsInitOnly;
        }
    }
}
