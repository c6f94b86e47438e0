/*
 * Returns the current UTC time as milliseconds since 1970-01-01, rounded to a long.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BravoNor.Core.Utilities {
	[ExcludeFromCodeCoverage]
	public class Clock {
		public virtual long GetCurrentTime() {
			TimeSpan timeSinceEpoch = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
			return Convert.ToInt64(timeSinceEpoch.TotalMilliseconds);
		}
	}
}
