/*
 * Adds no code; force-end-turn plays take RemotePlayService's simulator-based processing path.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteForceEndTurnService : RemotePlayService, ForceEndTurnService, Service
	{
	}
}
