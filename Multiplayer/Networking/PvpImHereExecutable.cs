using System.Collections.Generic;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Handles a server message that carries a session id under "gi" and answers it through the
	/// matchmaking client.
	/// </summary>
	public class PvpImHereExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public IMatchmakingClient MatchmakingClient
		{
			private get;
			set;
		}

		/// <summary>
		/// Hides the base Data so the injected message payload is read as a typed dictionary.
		/// </summary>
		public new Dictionary<string, object> Data
		{
			get;
			set;
		}

		public void Execute()
		{
			JsonValueProvider jsonValueProvider = new JsonValueProvider(Data);
			string sessionId = jsonValueProvider.GetValue<string>("gi");
			MatchmakingClient.SendImHereRequest(sessionId);
		}
	}
}
