// Stands in for FullSerializer's fsResult: success or failure of a conversion step (the failure message is not
// kept); `+` merges two.
namespace FullSerializer
{
    public struct fsResult
    {
        private bool Failure;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Fail(string message)
        {
            return new fsResult { Failure = true };
        }

        public bool Failed { get { return Failure; } }

        public bool Succeeded { get { return !Failure; } }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            return new fsResult { Failure = a.Failure || b.Failure };
        }
    }
}
