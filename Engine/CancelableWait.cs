using System;
using System.Collections;
using BravoNor.Multiplayer.Networking;

namespace BravoNor.Engine
{
    /// <summary>
    /// A Cancelable routine that waits a frame at a time until it is ready, then acts unless it was cancelled
    /// first. At least one frame passes, so it never acts during the call that started it.
    /// </summary>
    internal abstract class CancelableWait : Cancelable
    {
        protected bool IsCancelled { get; private set; }

        public bool IsRetrying
        {
            get { return false; }
        }

        public virtual void Cancel()
        {
            IsCancelled = true;
        }

        protected IEnumerator WaitUntil(Func<bool> ready, Action done)
        {
            yield return null;
            while (!ready())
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
