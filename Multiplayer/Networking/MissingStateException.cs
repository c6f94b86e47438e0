/*
 * An exception type that only passes its message on to Exception.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System;

    public class MissingStateException : Exception
    {
        public MissingStateException(string message) : base(message)
        {
        }
    }
}
