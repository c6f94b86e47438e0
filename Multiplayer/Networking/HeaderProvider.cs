using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Writes a request's headers when the request is sent.
	/// </summary>
	public interface HeaderProvider
	{
		void AddHeaders(Dictionary<string, string> headers);
	}
}
