/*
 * Builds the base body for game requests: a new dictionary holding the matchmaking ticket under
 * "gi", to which callers may add keys.
 */
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpGameMessageFactory
	{
		[Inject]
		public PvpModel PvpModel
		{
			private get;
			set;
		}

		public virtual Dictionary<string, string> CreateGameMessage()
		{
			return new Dictionary<string, string>
			{
				{
					"gi",
					PvpModel.MatchmakingTicket
				}
			};
		}
	}
}
