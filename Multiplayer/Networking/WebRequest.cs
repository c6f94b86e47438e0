using System;
using System.Collections.Generic;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// One HTTP request with its retry budget; processors track it by reference.
	/// </summary>
	public class WebRequest
	{
		public string Url { get; set; }

		public string RequestBody { get; set; }

		public bool IsPost { get; set; }

		/// <summary>
		/// True sends through the plain .NET HTTP client rather than the engine's.
		/// </summary>
		public bool DontUseUnity { get; set; }

		public List<HeaderProvider> HeaderProviders { get; set; } = new List<HeaderProvider>();

		public WebResponseHandler ResponseHandler { get; set; }

		/// <summary>
		/// Further attempts after a failure; 0 reports the first failure.
		/// </summary>
		public int RetryCount { get; set; }

		/// <summary>
		/// Attempts that fail without being sent (RETRY_EXCEEDED), before the real ones.
		/// </summary>
		public int ForcedRetryCount { get; set; }

		public float RetryWaitTimeSeconds { get; set; }

		/// <summary>
		/// Called with each failure that is followed by a retry.
		/// </summary>
		public Action<ServerErrorResponseDto> RetryLogger { get; set; }
	}
}
