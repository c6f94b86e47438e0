namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// How often a failed request is tried again and how long to wait in between; the default retries
	/// nothing.
	/// </summary>
	public struct RetryParameters
	{
		public int RetryCount;

		public int ForcedRetryCount;

		public float RetryDelay;
	}
}
