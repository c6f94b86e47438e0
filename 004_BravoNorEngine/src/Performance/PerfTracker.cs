using System;

namespace BravoNor.Engine.Performance
{
    /// <summary>
    /// Marks the start and end of timed sections (a category type, the event's type and a lazy
    /// description). This engine keeps no measurements, so both calls do nothing.
    /// </summary>
    public class PerfTracker
    {
        public void StartEvent(Type category, Type eventType, Func<string> describe)
        {
        }

        public void EndEvent()
        {
        }
    }
}
