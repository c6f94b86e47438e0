using ProtoBuf;

namespace BravoNor.Engine
{
    /// <summary>
    /// The random generator's seed and the number of numbers drawn from it so far.
    /// </summary>
    [ProtoContract]
    public class RngSeedData
    {
        [ProtoMember(1)]
        public ulong Seed;

        [ProtoMember(2)]
        public ulong Calls;
    }
}
