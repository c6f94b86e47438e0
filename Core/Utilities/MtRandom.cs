using System;

namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Generates uniformly distributed random numbers using the Mersenne Twister
    /// algorithm. Successive random numbers can be drawn using Next.
    /// </summary>
    /// <remarks>The Mersenne Twister has an astronomically large period
    /// of 2^19937 - 1, which is a Mersenne prime (hence the name of
    /// the algorithm).
    /// </remarks>
    public class MtRandom
    {
        // N represents the number of variables the generator uses at a time and M is the
        // pivotal point in the algorithm.
        private const int N = 624; // Length of array
        /// <summary>
        /// N and M are the standard Mersenne Twister sizes. They must not be changed if recorded
        /// seed and call-count histories are to be replayed.
        /// </summary>
        private const int M = 397;

        // Using the Mersenne Twister algorithm, we generate a set of untempered inputs
        // that are tempered when a random number is drawn
        private readonly ulong[] State = new ulong[625]; // int is 32-bit only in the C implementation in the paper

        // To improve efficiency, we will mutate the state vector we just generated and use that to generate our next number
        // when we set the State[], we setting it to the untempered version so that it can eventually generate the random number

        // Twist matrix constant
        private const uint K = 2567483615;

        // Simple mechanism for ensuring that we don't advance past the already generated numbers in the current state vector. When a multiple of N and Next is called, we will mutate our State to obtain our next series of numbers
        private ulong CallCount;

        private ulong SeedValue;

        ///
        /// <summary>
        /// Initializes a new instance of the <see cref="MtRandom"/> class,
        /// using a random seed value (default behavior).
        /// </summary>
        public MtRandom() : this((ulong)DateTime.Now.Ticks)
        {
        }

        ///
        /// <summary>
        /// Initializes a new instance of the <see cref="MtRandom"/> class.
        /// </summary>
        /// <param name="seed">the seed for generating random numbers</param>
        public MtRandom(ulong seed)
        {
            // The call count starts at 0, so the first draw uses the seeded state without twisting
            // it.
            SetSeed(seed);
        }

        /// <summary>
        /// Set the seed and reset call count.
        /// </summary>
        /// <param name="seed">the seed for generating random numbers</param> 
        public void ResetWithNewSeed(ulong seed)
        {
            SetSeed(seed);
        }

        public ulong GetSeed()
        {
            return SeedValue;
        }

        public ulong GetCallCount()
        {
            return CallCount;
        }

        /// <summary>
        /// Sets the state to a value roughly based on what its value would be after generating totalCallCount random numbers. Used for multiplayer to set the random number generator state based on previously recorded history.
        /// </summary>
        public virtual void SetFromSeedAndCallCount(ulong initialSeed, ulong callCount)
        {
            // Replays the generator's position without drawing any numbers. For example, a
            // callCount of 1248 gives (1247)/624 = 1 twist here. The next draw, at index 0,
            // performs the second twist, just as 1248 real draws would have.
            SetSeed(initialSeed);
            if (callCount > 0)
            {
                // Subtracting 1 leaves the twist for a completed block to InternalNext. A
                // callCount of exactly 624 therefore does 0 twists here.
                var mutationCount = (callCount - 1) / N;
                for (ulong i = 0; i < mutationCount; i++)
                {
                    MutateInternalState();
                }
            }
            CallCount = callCount;
        }
      

        /// <summary>
        /// Generates a random number on [0, 0xffffffff]-interval
        /// </summary>
        /// <returns>random number based on preset seed value</returns>
        private ulong InternalNext()
        {
            // A fresh block of N values is produced only when a draw lands on index 0 after the
            // first block. This keeps the state identical to what SetFromSeedAndCallCount
            // reconstructs.
            var stateIndex = CallCount % N;

            // Why check count > 0? If it's 0, then we may not realize that there is no initial seed.
            if (stateIndex == 0 && CallCount > 0)
            {
                MutateInternalState();
            }
            CallCount++;

            var untempered = State[stateIndex]; // get the current state we're accessing
		
            // once get the current state, we can perform the first few tempering operations used to generate the actual random value that gets returned.
            var temperedStep1 = untempered ^ untempered >> 11;
            var temperedStep2 = temperedStep1 ^ (temperedStep1 << 7 & 2636928640UL);
            var temperedStep3 = temperedStep2 ^ (temperedStep2 << 15 & 4022730752UL);
            return temperedStep3 ^ temperedStep3 >> 18;
        }

        /// <summary>
        /// Generates a random int over integer.MaxValue.
        /// </summary>
        /// <returns>random int</returns>
        public virtual int Next()
        {
            // The upper bound is exclusive, so Int32.MaxValue itself is never returned.
            return Next(0, Int32.MaxValue);
        }

        /// <summary>
        /// Generates a random int over the provided [0, hi) interval.
        /// </summary>
        /// <returns>random int</returns>		
        public virtual int Next(int hi)
        {
            return Next(0, hi);
        }

        /// <summary>
        /// Generates a random int over the provided [lo, hi) interval.
        /// </summary>
        /// <param name="lo">lower bound of range for random number</param>		
        /// <param name="hi">upper bound of range for random number</param>	
        /// <returns>random int in [lo, hi) interval</returns>		
        public virtual int Next(int lo, int hi)
        {
            unchecked
            {
                // The low 32 bits are reinterpreted as a signed int, then taken modulo the range,
                // so the range must be nonzero. With hi == lo this throws DivideByZeroException.
                return Math.Abs((int) InternalNext()%(hi - lo)) + lo;
            }
        }

        private void SetSeed(ulong seed)
        {
            // OR-ing with 1 forces an odd starting value, so a zero seed still fills the state
            // with non-zero values. Only the low 32 bits of the seed are used.
            ulong stateValue = (seed | 1UL) & 0xffffffffUL;
            for (var i = N; i >= 0; i--)
            {
                // Fills the state from the top index down with a linear congruential sequence.
                // Each entry is masked to 32 bits.
                State[i] = stateValue =
                    (69069 * stateValue) & 0xffffffffUL; //only the low 32 bits are used
            }
            // The full 64-bit seed is stored, so GetSeed returns it unchanged even though only the
            // low half shaped the state.
            SeedValue = seed;
            CallCount = 0;
        }

        private void MutateInternalState()
        {
            int i = 0;

            // The first N-M entries combine with the entry M places ahead.
            for (var j = N - M + 1; --j > 0; i++)
            {
                MutateInternalState(State, i, State, i + M, State, i);
            }

            // The remaining entries wrap around and use entries from the start of the array that
            // were already twisted.
            for (var k = M; --k > 0; i++)
            {
                MutateInternalState(State, i, State, i + M - N, State, i);
            }

            // The last entry pairs with index M-1.
            MutateInternalState(State, N - 1, State, M - 1, State, N - 1);
        }

        private void MutateInternalState(ulong[] second, int secondOffset, ulong[] third, int thirdOffset,
            ulong[] first, int firstOffset)
        {
            var currentY = first[firstOffset];
            var yPlus = first[firstOffset + 1];
            // The top bit of the current entry is joined with the low 31 bits of the next, then
            // shifted. K is XORed in only when the next entry is odd.
            second[secondOffset] = third[thirdOffset] ^ (MixBits(currentY, yPlus) >> 1) ^
                                   (LowBit(yPlus) == 1 ? K : 0);
        }

        private ulong HiBit(ulong u)
        {
            return u & 0x80000000;
        }

        private ulong LowBit(ulong u)
        {
            return u & 0x00000001;
        }

        private ulong LoBits(ulong u)
        {
            return u & 0x7fffffff;
        }

        private ulong MixBits(ulong u, ulong v)
        {
            return HiBit(u) | LoBits(v);
        }
    }
}
