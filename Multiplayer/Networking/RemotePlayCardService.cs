/*
 * Adds no code; play-card plays take RemotePlayService's simulator-based processing path.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemotePlayCardService : RemotePlayService, PlayCardService, Service
	{
	}
}
