/*
 * Starts a routine that polls each frame until a Stopwatch passes the given seconds, and returns
 * the wait so callers can cancel it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using BravoNor.Engine.Utilities;
using BravoNor.Multiplayer.Networking;

namespace BravoNor.Engine
{
    /// <summary>
    /// Calls an action after a delay, on the injected IRoutineRunner, unless cancelled first.
    /// </summary>
    public class CancelableDelayHandler
    {
        [Inject]
        public IRoutineRunner RoutineRunner { private get; set; }

        public virtual Cancelable Delay(float seconds, Action done)
        {
            DelayCancelable delay = new DelayCancelable();
            // CancelableWait yields one frame first, so done never runs inside this call, even for
            // zero seconds.
            RoutineRunner.StartCoroutine(delay.Wait(seconds, done));
            return delay;
        }

        private class DelayCancelable : CancelableWait
        {
            public IEnumerator Wait(float seconds, Action done)
            {
                // The delay counts real elapsed time from this call, not frames.
                Stopwatch stopwatch = Stopwatch.StartNew();
                return WaitUntil(() => stopwatch.Elapsed.TotalSeconds >= seconds, done);
            }
        }
    }
}
