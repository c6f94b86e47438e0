using System.Collections.Generic;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// The server has no match yet (WaitingForMatch, RepollForMatch): poll again at once; the server
	/// decides how long it holds a poll.
	/// </summary>
	public class WaitingForMatchResponseExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public IMatchmakingClient MatchmakingClient { private get; set; }

		public Dictionary<string, object> Data { get; set; }

		public void Execute()
		{
			MatchmakingClient.PollForMatch();
		}
	}
}
