using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Runs one of the local player's plays and reports the result to the remote service that asked.
	/// </summary>
	public interface PlaySimulator
	{
		void Simulate(Play play, RemotePlayService service);
	}
}
