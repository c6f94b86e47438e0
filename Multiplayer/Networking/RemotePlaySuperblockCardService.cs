/*
 * Adds no code; superblock card plays are processed through RemotePlayService's simulator
 * selection.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemotePlaySuperblockCardService : RemotePlayService, PlaySuperblockCardService, Service
	{
	}
}
