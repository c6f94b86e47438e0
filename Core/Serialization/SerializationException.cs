/*
 * Base exception for serialization failures; TypeNotFoundException derives from it.
 */
using System;

namespace BravoNor.Core.Serialization
{
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message) { }
    }
}
