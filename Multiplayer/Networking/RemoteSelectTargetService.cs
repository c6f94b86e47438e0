/*
 * Adds no code; select-target plays take RemotePlayService's simulator-based processing path.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteSelectTargetService : RemotePlayService, SelectTargetService, Service
	{
	}
}
