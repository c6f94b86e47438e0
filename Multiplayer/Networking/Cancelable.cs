namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Handle on an operation in flight (a request, a retry or a delay).
	/// </summary>
	public interface Cancelable
	{
		void Cancel();

		bool IsRetrying { get; }
	}
}
