using BravoNor.Core;

namespace BravoNor.Core
{
    /// <summary>
    /// Interface for a source of RNG data.
    /// </summary>
    public interface RngProvider
    {
        /// <summary>
        /// Returns the current RNG seed.
        /// </summary>
        ulong GetSeed();
    }
}
