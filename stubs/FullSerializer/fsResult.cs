// Stands in for FullSerializer's fsResult: success or failure of a conversion step, with messages; `+` merges two.
using System.Collections.Generic;

namespace FullSerializer
{
    public struct fsResult
    {
        private bool Failure;
        private List<string> MessageList;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Fail(string message)
        {
            return new fsResult { Failure = true, MessageList = new List<string> { message } };
        }

        public bool Failed { get { return Failure; } }

        public bool Succeeded { get { return !Failure; } }

        public string FormattedMessages
        {
            get { return MessageList == null ? "" : string.Join("\n", MessageList); }
        }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            var messages = new List<string>();
            if (a.MessageList != null) messages.AddRange(a.MessageList);
            if (b.MessageList != null) messages.AddRange(b.MessageList);
            return new fsResult { Failure = a.Failure || b.Failure, MessageList = messages };
        }
    }
}
