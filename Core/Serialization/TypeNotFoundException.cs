/*
 * Thrown when a serialized type name resolves to no type; it can be caught as a
 * SerializationException.
 */
namespace BravoNor.Core.Serialization
{
    public class TypeNotFoundException : SerializationException
    {
        public TypeNotFoundException(string message) : base(message) { }
    }
}
