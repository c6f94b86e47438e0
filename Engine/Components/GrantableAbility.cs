using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// An ability that is active while it holds at least one counter (a grant by a source for a
    /// duration). A persistent ability keeps its component when it becomes inactive.
    /// </summary>
    public abstract class GrantableAbility : BaseComponent
    {
        public ModifiableCounterGroup Counters = new ModifiableCounterGroup();

        public bool IsActive()
        {
            return Counters.Entries.Count > 0;
        }

        public void AddCounter(EffectDuration duration, int sourceId)
        {
            Counters.AddEntry(duration, sourceId);
        }

        /// <summary>
        /// Removes one counter with this duration and source; nothing happens when there is none.
        /// </summary>
        public void RemoveCounter(EffectDuration duration, int sourceId)
        {
            for (int i = 0; i < Counters.Entries.Count; i++)
            {
                ModifiableCounterEntry entry = Counters.Entries[i];
                if (entry.Duration == duration && entry.SourceId == sourceId)
                {
                    Counters.Entries.RemoveAt(i);
                    return;
                }
            }
        }

        public void RemoveAllCountersForDuration(EffectDuration duration)
        {
            Counters.Entries.RemoveAll(entry => entry.Duration == duration);
        }

        /// <summary>
        /// Removes the counters granted by a source; counters without a source (SourceId -1, the card's
        /// own ability) stay.
        /// </summary>
        public void Reset()
        {
            Counters.Entries.RemoveAll(entry => entry.SourceId != -1);
        }
    }
}
