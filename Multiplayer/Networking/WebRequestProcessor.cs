/*
 * Runs a WebRequest and returns a Cancelable handle for the work in flight.
 */
namespace BravoNor.Multiplayer.Networking
{
	public interface WebRequestProcessor
	{
		Cancelable Process(WebRequest request);
	}
}
