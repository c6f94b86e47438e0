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
            RoutineRunner.StartCoroutine(delay.Wait(seconds, done));
            return delay;
        }

        private class DelayCancelable : Cancelable
        {
            private bool IsCancelled;

            public bool IsRetrying
            {
                get { return false; }
            }

            public void Cancel()
            {
                IsCancelled = true;
            }

            public IEnumerator Wait(float seconds, Action done)
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                // At least one frame passes, so the action never runs during the call to Delay.
                yield return null;
                while (stopwatch.Elapsed.TotalSeconds < seconds)
                {
                    if (IsCancelled)
                    {
                        yield break;
                    }
                    yield return null;
                }
                if (!IsCancelled)
                {
                    done();
                }
            }
        }
    }
}
