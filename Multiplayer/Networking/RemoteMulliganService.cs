/*
 * Adds no code; mulligan plays are processed through RemotePlayService's simulator selection.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteMulliganService : RemotePlayService, MulliganService, Service
	{
	}
}
