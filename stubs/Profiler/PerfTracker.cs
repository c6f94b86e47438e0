// Stands in for the game engine's profiler hook (BravoNor.Engine.Performance.PerfTracker), which is not part of
// this repository: the AI marks the start and end of its timed sections on it. It measures nothing, so both calls
// do nothing.
using System;

namespace BravoNor.Engine.Performance
{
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
