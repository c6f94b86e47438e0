/*
 * Turns a ModifiableCounterGroup into a dictionary holding its persistence flag and a list of
 * per-entry dictionaries with source id and duration. ModifiableCounterGroupDeserializer reads
 * these same key constants, so changing one string makes stored data unreadable by the other.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Serialization.Components.Data
{
    public class ModifiableCounterGroupSerializer : Serializer
    {
        public const string PERSISTENT_KEY = "IsPersistent";
        public const string COUNTERS_KEY = "Counters";
        public const string SOURCE_ID_KEY = "SourceId";
        public const string DURATION_KEY = "Duration";

        public virtual Dictionary<string, object> Serialize(object obj)
        {
            ModifiableCounterGroup modifiableCounter = (ModifiableCounterGroup)obj;
            return new Dictionary<string, object>
            {
                { PERSISTENT_KEY, modifiableCounter.IsPersistent },
                { COUNTERS_KEY, SerializeDurations(modifiableCounter) }
            };
        }

        private List<object> SerializeDurations(ModifiableCounterGroup counter)
        {
            List<object> result = new List<object>();
            // Entries are written in the order the group enumerates them; an empty group gives an
            // empty list, not a missing key.
            foreach (ModifiableCounterEntry entry in counter.Entries)
            {
                object serializedEntry = SerializeEntry(entry);
                result.Add(serializedEntry);
            }
            return result;
        }

        private object SerializeEntry(ModifiableCounterEntry entry)
        {
            // The duration is stored as its underlying int, so renumbering EffectDuration members
            // changes how stored data is read.
            return new Dictionary<string, object>
            {
                { SOURCE_ID_KEY, entry.SourceId },
                { DURATION_KEY, (int)entry.Duration }
            };
        }
    }
}
