/*
 * An exception type that only passes its message on to Exception.
 */
using System;

namespace BravoNor.Multiplayer.Networking
{
    public class InvalidFactionException : Exception
    {
        public InvalidFactionException(string msg) : base(msg)
        {
        }
    }
}
