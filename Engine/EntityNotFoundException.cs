/*
 * An exception that only carries a message, passed on to Exception.
 */
using System;

namespace BravoNor.Engine
{
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message) : base(message)
        {
        }
    }
}
