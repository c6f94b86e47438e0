using System;
using BravoNor.Engine.Records;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// A message effect whose record is an instance of whatever RecordType names. The instance is
    /// acquired from the InstanceManager and then cast to Record.
    /// </summary>
    public class GenericMessageEffect : MessageEffect
    {
        public Type RecordType;

        public override Record ToRecord(InstanceManager instances)
        {
            return (Record)instances.Acquire(RecordType);
        }
    }
}
