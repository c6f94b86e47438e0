/*
 * Fetches a string asynchronously, passing a bool and the string to a completion callback.
 */
using System;

namespace BravoNor.Core.Utilities
{
    public interface AsyncStringGetter
    {
        void GetString(Action<bool, string> onCompletion);
    }

}
