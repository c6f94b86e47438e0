/*
 * Adds no code; concede plays take RemotePlayService's simulator-based processing path.
 */
using BravoNor.Core.Services;
using BravoNor.Engine;

namespace BravoNor.Multiplayer.Networking
{
	public class RemoteConcedeService : RemotePlayService, ConcedeService, Service
	{
	}
}
