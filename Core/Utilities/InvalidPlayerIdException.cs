/*
 * Exception for an invalid player id, such as the unset -1 that GameModel rejects.
 */
using System;

namespace BravoNor.Core.Utilities
{
    public class InvalidPlayerIdException : Exception
    {
        public InvalidPlayerIdException(string message) : base(message)
        {
        }
    }
}
