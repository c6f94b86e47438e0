/*
 * Tracks whether a failed deck validation may still be retried. One Increment spends the only
 * retry, and Reset restores it.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class DeckValidationFailCounter
	{
		private bool ShouldRetryAgain = true;
		[Inject]
		public DeckValidationServerSyncResponseHolder DeckValidationServerSyncResponseHolder { private get; set; }


		public void Increment()
		{
			ShouldRetryAgain = false;
		}

		public virtual bool ShouldRetry()
		{
			return ShouldRetryAgain;
		}

		public virtual void Reset()
		{
			ShouldRetryAgain = true;
		}
	}
}
