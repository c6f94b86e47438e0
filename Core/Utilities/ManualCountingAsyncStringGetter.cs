using System;

namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Holds back the completion until Complete is called, and allows only one pending request at a
    /// time.
    /// </summary>
    public class ManualCountingAsyncStringGetter : AsyncStringGetter
    {
        public int Counter { get; private set; }

        private Action<bool, string> OnComplete;

        public void GetString(Action<bool, string> onCompletion)
        {
            if (OnComplete != null)
            {
                throw new Exception("Multiple GetString calls without Complete invocation");
            }

            Counter++;
            OnComplete = onCompletion;
        }

        public void Complete(bool isSuccess, string result)
        {
            // Throws NullReferenceException if no GetString call is pending. The callback is
            // cleared before it runs, so a handler may start a new GetString.
            var onComplete = OnComplete;
            OnComplete = null;
            onComplete(isSuccess, result);
        }
    }
}
