/*
 * Holds an effect's integer values by key, with missing keys read as the caller's default and
 * copies replacing all existing values.
 */
using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Integer values of an effect keyed by (int)EffectValue; an absent key reads as the given default.
    /// </summary>
    public class EffectData
    {
        public Dictionary<int, int> Values = new Dictionary<int, int>();

        public int GetValue(int key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public void SetValue(int key, int value)
        {
            Values[key] = value;
        }

        public void CopyFrom(EffectData other)
        {
            // Self-copy returns early, since the Clear below would otherwise empty the source
            // before reading it.
            if (ReferenceEquals(other, this))
            {
                return;
            }
            // Clearing before the null check makes copying from null leave this data empty.
            Values.Clear();
            if (other == null)
            {
                return;
            }
            foreach (KeyValuePair<int, int> pair in other.Values)
            {
                Values[pair.Key] = pair.Value;
            }
        }
    }
}
