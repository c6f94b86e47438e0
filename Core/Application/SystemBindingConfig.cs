/*
 * Flags that choose which systems to swap or add, card stripping, and the RNG seed.
 */
namespace BravoNor.Core.Application
{
    public struct SystemBindingConfig
    {
        public bool SwapDrawCardSystem;
        public bool SwapHeroBlockingSystem;
        public bool AddEndOfTurnBlockingSystem;
        public bool StripUnknownCards;
        public ulong RngSeed;
    }
}
