using BravoNor.Engine.Records;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// An effect whose only job is to put a record into the history (see MessageSystem).
    /// </summary>
    public abstract class MessageEffect : Effect
    {
        public abstract Record ToRecord(InstanceManager instances);
    }
}
