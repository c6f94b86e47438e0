/*
 * Produces a seed from a new System.Random as a non-negative value below Int32.MaxValue.
 */
using System;

namespace BravoNor.Core
{
    public class DefaultRngProvider : RngProvider
    {
        public ulong GetSeed()
        {
            return Convert.ToUInt64(new Random().Next(Int32.MaxValue));
        }
    }
}
