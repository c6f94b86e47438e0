/*
 * Supplies the retry settings for play polling and for play sending, and both methods return
 * default(RetryParameters), the type's default value.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class DefaultPvpRetryParametersFactory : PvpRetryParametersFactory
	{
		public RetryParameters GetPlayPollingRetryParameters()
		{
			return default(RetryParameters);
		}

		public RetryParameters GetPlaySendingRetryParameters()
		{
			return default(RetryParameters);
		}
	}
}
