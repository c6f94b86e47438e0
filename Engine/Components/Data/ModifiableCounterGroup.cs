using System.Collections.Generic;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components.Data
{
    /// <summary>
    /// The counters keeping a granted ability alive, one entry per grant (source and duration).
    /// A persistent group's ability keeps its component once the entries are gone.
    /// </summary>
    public class ModifiableCounterGroup : DeepCopyable
    {
        public bool IsPersistent;
        public List<ModifiableCounterEntry> Entries = new List<ModifiableCounterEntry>();

        public void AddEntry(EffectDuration duration, int sourceId)
        {
            Entries.Add(new ModifiableCounterEntry { Duration = duration, SourceId = sourceId });
        }

        public void DeepCopyFrom(object source, InstanceManager instances)
        {
            ModifiableCounterGroup other = (ModifiableCounterGroup)source;
            IsPersistent = other.IsPersistent;
            List<ModifiableCounterEntry> copies = new List<ModifiableCounterEntry>(other.Entries.Count);
            foreach (ModifiableCounterEntry entry in other.Entries)
            {
                copies.Add(new ModifiableCounterEntry { Duration = entry.Duration, SourceId = entry.SourceId });
            }
            Entries = copies;
        }
    }
}
