using System;
using System.IO;

namespace BravoNor.Engine
{
    /// <summary>
    /// Writes log lines tagged with a channel name ("NET", "PVP", "CATALOG") to Writer, Console.Error by default.
    /// </summary>
    public class ChannelLogger
    {
        public TextWriter Writer { get; set; }

        public ChannelLogger()
        {
            Writer = Console.Error;
        }

        public virtual void LogDebug(string channel, string message)
        {
            Writer.WriteLine("[" + channel + "] " + message);
        }

        /// <summary>The message is only built when it is written.</summary>
        public virtual void LogDebug(string channel, Func<string> message)
        {
            LogDebug(channel, message());
        }

        public virtual void LogError(string channel, string message)
        {
            Writer.WriteLine("[" + channel + "] ERROR: " + message);
        }
    }
}
