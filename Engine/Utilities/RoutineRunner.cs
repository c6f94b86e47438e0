using System;
using System.Collections;
using System.Collections.Generic;

namespace BravoNor.Engine.Utilities
{
    /// <summary>
    /// The client's single-threaded loop. StartCoroutine runs a routine up to its first yield; each Tick (a frame)
    /// moves every started routine on by one yield. Network replies and delays are delivered from routines, so
    /// their handlers run one at a time on the thread that ticks. Use from one thread only.
    /// </summary>
    public class RoutineRunner : IRoutineRunner
    {
        private readonly List<IEnumerator> Routines = new List<IEnumerator>();

        public bool IsIdle
        {
            get { return Routines.Count == 0; }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Routines.Add(routine);
            }
        }

        /// <summary>
        /// Routines started during this tick wait for the next one. A routine that throws is dropped and the
        /// exception passed on.
        /// </summary>
        public void Tick()
        {
            foreach (IEnumerator routine in Routines.ToArray())
            {
                bool running;
                try
                {
                    running = routine.MoveNext();
                }
                catch (Exception)
                {
                    Routines.Remove(routine);
                    throw;
                }
                if (!running)
                {
                    Routines.Remove(routine);
                }
            }
        }
    }
}
