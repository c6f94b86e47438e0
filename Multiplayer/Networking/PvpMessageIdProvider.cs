/*
 * Holds the id of the last polled message, which is 0 until set. The poller reads it and the
 * messages executable updates it.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class PvpMessageIdProvider
	{
		private long _lastMessageId;

		public virtual long GetLastMessageId()
		{
			return _lastMessageId;
		}

		public virtual void SetLastMessageId(long lastMessageId)
		{
			_lastMessageId = lastMessageId;
		}
	}
}
