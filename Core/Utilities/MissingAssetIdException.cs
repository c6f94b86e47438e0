/*
 * Exception that passes its message to the base Exception and adds nothing else.
 */
using System;

namespace BravoNor.Core.Utilities
{
    public class MissingAssetIdException : Exception
    {
        public MissingAssetIdException(string message) : base(message)
        {
        }
    }
}
