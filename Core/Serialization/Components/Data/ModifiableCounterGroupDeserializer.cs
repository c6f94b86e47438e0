/*
 * Rebuilds a ModifiableCounterGroup from the dictionary layout written by
 * ModifiableCounterGroupSerializer, using its key constants. The persistence flag is required and
 * is read first. The counter list is optional, and each dictionary in it becomes an AddEntry call
 * with its duration and source id. Items that are not dictionaries are skipped.
 */
using System.Collections.Generic;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;

namespace BravoNor.Core.Serialization.Components.Data
{
    public class ModifiableCounterGroupDeserializer : Deserializer
    {
        public void Deserialize(object objectToPopulate, Dictionary<string, object> properties)
        {
            // Throws KeyNotFoundException if the flag key is absent, and InvalidCastException if
            // the value is not a boxed bool.
            bool persistent = (bool)properties[ModifiableCounterGroupSerializer.PERSISTENT_KEY];
            ModifiableCounterGroup modifiableCounter = (ModifiableCounterGroup)objectToPopulate;
            modifiableCounter.IsPersistent = persistent;

            IEnumerable<object> serializedEntries = GetCounters(properties);
            if (serializedEntries != null)
            {
                DeserializeEntries(serializedEntries, modifiableCounter);
            }
        }

        private static void DeserializeEntries(IEnumerable<object> serializedEntries, ModifiableCounterGroup modifiableCounter)
        {
            foreach (object serializedEntry in serializedEntries)
            {
                DeserializeEntry(modifiableCounter, serializedEntry);
            }
        }

        private static void DeserializeEntry(ModifiableCounterGroup modifiableCounter, object serializedObject)
        {
            Dictionary<string, object> serializedEntry = serializedObject as Dictionary<string, object>;
            if (serializedEntry != null)
            {
                // Both values must be boxed ints; the duration int is cast back to EffectDuration,
                // matching the int cast made on serialization.
                int sourceId = (int)serializedEntry[ModifiableCounterGroupSerializer.SOURCE_ID_KEY];
                int durationAsInt = (int)serializedEntry[ModifiableCounterGroupSerializer.DURATION_KEY];
                EffectDuration duration = (EffectDuration)durationAsInt;
                modifiableCounter.AddEntry(duration, sourceId);
            }
        }

        private IEnumerable<object> GetCounters(IDictionary<string, object> properties)
        {
            object value;
            properties.TryGetValue(ModifiableCounterGroupSerializer.COUNTERS_KEY, out value);
            // A missing key or a value that is not a List<object> gives null, which Deserialize
            // treats as no entries.
            return value as List<object>;
        }
    }
}
