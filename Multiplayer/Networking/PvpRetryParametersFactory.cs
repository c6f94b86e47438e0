/*
 * Supplies separate RetryParameters for polling for plays and for sending plays.
 */
namespace BravoNor.Multiplayer.Networking
{
	public interface PvpRetryParametersFactory
	{
		RetryParameters GetPlayPollingRetryParameters();

		RetryParameters GetPlaySendingRetryParameters();
	}
}
