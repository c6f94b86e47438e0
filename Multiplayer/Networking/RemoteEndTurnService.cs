/*
 * Adds no code; end-turn plays are processed through RemotePlayService's simulator selection.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteEndTurnService : RemotePlayService, EndTurnService, Service
	{
	}
}
