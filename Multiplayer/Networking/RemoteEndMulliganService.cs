/*
 * Adds no code; end-mulligan plays are processed through RemotePlayService's simulator selection.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteEndMulliganService : RemotePlayService, EndMulliganService, Service
	{
	}
}
