using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Game start sent through the shared remote play flow.
	/// </summary>
	public class RemoteStartGameService : RemotePlayService, StartGameService, Service
	{
	}
}
