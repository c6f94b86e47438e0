/*
 * A do-nothing cancelable: Cancel has no effect, and it never reports retrying.
 */
namespace BravoNor.Multiplayer.Networking
{
	public class NullCancelable : Cancelable
	{
		public static readonly NullCancelable Instance = new NullCancelable();

		public void Cancel()
		{
		}

		public bool IsRetrying
		{
			get { return false; }
		}
	}
}
