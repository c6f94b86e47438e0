/*
 * Handles a poll reply unless the game is over. It records the batch's last message id, runs each
 * new play message through a command built from it, and then polls again. A missing or non-list
 * "m" entry is an unrecoverable error. Any exception while processing becomes
 * PLAY_PROCESSING_ERROR, and in that case no further poll is started here.
 */
using BravoNor.Core.Serialization;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using System;
using System.Collections.Generic;
using BravoNor.Engine.Utilities;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpMessagesExecutable : JsonExecutable, IExecutable
	{
		[Inject]
		public PvpMessagePoller Poller
		{
			private get;
			set;
		}

		[Inject]
		public HttpResponseCommandFactory CommandFactory
		{
			private get;
			set;
		}

		[Inject]
		public JsonWrapper JsonWrapper
		{
			private get;
			set;
		}

		[Inject]
		public GameStateUpdateHandler GameStateUpdateHandler
		{
			private get;
			set;
		}

		[Inject]
		public GameStateUtils GameStateUtils
		{
			private get;
			set;
		}

		[Inject]
		public PvpMessageIdProvider MessageIdProvider
		{
			private get;
			set;
		}

		[Inject]
		public PlayIdTracker PlayTracker
		{
			private get;
			set;
		}

		[Inject]
		public ChannelLogger Logger
		{
			private get;
			set;
		}

		[Inject]
		public GameModel GameModel
		{
			private get;
			set;
		}

		public new Dictionary<string, object> Data
		{
			get;
			set;
		}

		public void Execute()
		{
			if (ShouldProcessResponse())
			{
				ProcessResponse();
			}
		}

		private bool ShouldProcessResponse()
		{
			return !GameStateUtils.IsGameOver();
		}

		private void ProcessResponse()
		{
			IList<object> messages = GetMessages();
			if (messages == null)
			{
				GameStateUpdateHandler.HandleFailure(ServiceFailure.UNRECOVERABLE_ERROR);
				return;
			}
			try
			{
				// The id is stored before the messages run, so it has already advanced if one of
				// them throws.
				SetLastMessageProcessed(messages);
				ProcessAllMessages(messages);
				Poller.PollForMessages();
			}
			catch (Exception)
			{
				GameStateUpdateHandler.HandleFailure(ServiceFailure.PLAY_PROCESSING_ERROR);
			}
		}

		private void SetLastMessageProcessed(ICollection<object> messages)
		{
			// An empty batch leaves the stored id unchanged. For example, three messages with "l"
			// = 57 store 57, which the next poll sends back.
			if (messages.Count >= 1)
			{
				long lastMessageIdInBatch = Convert.ToInt64(Data["l"]);
				MessageIdProvider.SetLastMessageId(lastMessageIdInBatch);
			}
		}

		private IList<object> GetMessages()
		{
			if (Data.ContainsKey("m"))
			{
				// The as-cast gives null when "m" is not a list of objects, and the caller treats
				// that like a missing key.
				return Data["m"] as IList<object>;
			}
			return null;
		}

		private void ProcessAllMessages(IEnumerable<object> messages)
		{
			foreach (object message in messages)
			{
				// Once a message completes the game, the remaining messages in the batch are
				// skipped.
				if (GameState.COMPLETED != GameModel.GameState)
				{
					// A non-string entry throws here and is caught as a processing error.
					ProcessMessage((string)message);
				}
			}
		}

		private void ProcessMessage(string message)
		{
			Dictionary<string, object> deserializedMessage = JsonWrapper.Deserialize(message) as Dictionary<string, object>;
			int playId = GetPlayId(deserializedMessage);
			// Plays the tracker has already seen are not executed again; only the duplicate is
			// reported.
			if (!PlayTracker.HasReceivedPlay(playId))
			{
				TrackPlay(playId);
				ExecuteOnMessage(deserializedMessage);
			}
			else
			{
				GameStateUpdateHandler.HandleDuplicatePlayReceived();
			}
		}

		private int GetPlayId(Dictionary<string, object> deserializedMessage)
		{
			int playIdFromData = PlayTracker.GetPlayIdFromData(deserializedMessage);
			Logger.LogDebug("PVP", $"Received Play with Id: {playIdFromData}");
			return playIdFromData;
		}

		private void TrackPlay(int playId)
		{
			Logger.LogDebug("PVP", $"Processing Play with Id: {playId}");
			PlayTracker.TrackLastPlay(playId);
		}

		private void ExecuteOnMessage(Dictionary<string, object> deserializedMessage)
		{
			CommandFactory.Create(deserializedMessage).Execute();
		}
	}
}
