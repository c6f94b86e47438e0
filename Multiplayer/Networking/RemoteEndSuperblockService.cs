/*
 * Adds no code; end-superblock plays take RemotePlayService's simulator-based processing path.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteEndSuperblockService : RemotePlayService, EndSuperblockService, Service
	{
	}
}
