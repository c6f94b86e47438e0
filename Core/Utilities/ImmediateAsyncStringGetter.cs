/*
 * AsyncStringGetter implementations that call the completion callback synchronously, always with
 * success and a fixed string. The counting subclass also counts how many times GetString is
 * called.
 */
using System;
using BravoNor.Core.Annotations;

namespace BravoNor.Core.Utilities
{
    public class ImmediateAsyncStringGetter : AsyncStringGetter
    {
        private readonly string Result ;

        [UsedImplicitly]
        public ImmediateAsyncStringGetter(string result)
        {
            Result = result;
        }

        public virtual void GetString(Action<bool, string> onCompletion)
        {
            // The callback runs before GetString returns, so callers see completion immediately.
            onCompletion(true, Result);
        }
    }

    public class CountingImmediateAsyncStringGetter : ImmediateAsyncStringGetter
    {
        public int Counter { get; private set; }

        public CountingImmediateAsyncStringGetter(string result) : base(result) { }

        public override void GetString(Action<bool, string> onCompletion)
        {
            // The count rises before delegating, so it still rises if the callback throws.
            Counter++;
            base.GetString(onCompletion);
        }
    }
}
