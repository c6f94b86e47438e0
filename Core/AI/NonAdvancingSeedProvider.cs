/*
 * Gives a seed for a new simulation by drawing one value from the shared MtRandom and then
 * restoring its seed and call count, so the real game's random sequence does not advance.
 */
using BravoNor.Core.Utilities;
using strange.extensions.injector.api;

namespace BravoNor.Core.AI
{
    public class NonAdvancingSeedProvider : RngProvider
    {
        [Inject]
        public MtRandom Rando { private get; set; }
        
        public ulong GetSeed()
        {
            ulong seed = Rando.GetSeed();
            ulong callCount = Rando.GetCallCount();
        
            int value = Rando.Next();

            // Without this restore, each simulation spawned would shift every random result the
            // outer game draws afterwards.
            Rando.SetFromSeedAndCallCount(seed, callCount);
            return (ulong)value;
        }
    }
}
