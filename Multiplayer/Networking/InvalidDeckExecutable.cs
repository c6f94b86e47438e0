/*
 * Handles an invalid-deck reply by spending the single deck retry, then resyncing player and item
 * data. After the sync, matchmaking resumes or an error is reported.
 */
using BravoNor.Engine.Utilities;
using System.Collections.Generic;

namespace BravoNor.Multiplayer.Networking
{
	public class InvalidDeckExecutable : JsonExecutable, IExecutable
	{
		public Dictionary<string, object> Data { get; set; }

		[Inject]
		public DeckValidationFailCounter FailCounter { private get; set; }

		[Inject]
		public DeckValidationServerSyncResponseHolder DeckValidationServerSyncResponseHolder { private get; set; }


		public void Execute()
		{
			FailCounter.Increment();
			DeckValidationServerSyncResponseHolder.SyncPlayerData();
		}
	}
}
