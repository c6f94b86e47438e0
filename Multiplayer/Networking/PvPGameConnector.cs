using System;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Sends a serialized game message of the given type to the PvP server.
	/// </summary>
	public interface PvPGameConnector
	{
		void Send(string type, byte[] bytes);

		void Send(string type, byte[] bytes, Action onSuccess, Action onFailure);
	}
}
