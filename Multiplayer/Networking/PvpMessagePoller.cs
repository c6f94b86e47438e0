/*
 * Requests new messages from the poll URL unless the game is over, sending the ticket and the last
 * processed message id. The post handle is kept so pending polls can be cancelled and IsFailing
 * can report retries. Polling goes on because the messages executable calls PollForMessages again
 * after each processed batch.
 */
using System.Collections.Generic;
using BravoNor.Core.Serialization;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;
using BravoNor.Multiplayer.Config;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpMessagePoller
	{
		/// <summary>
		/// This is the null handle until the first poll, so cancel and IsFailing have an object to
		/// use.
		/// </summary>
		private Cancelable CurrentHandle = NullCancelable.Instance;

		[Inject]
		public MultiplayerUrlFactory MultiplayerConfig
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
		public PvpGameMessageFactory MessageFactory
		{
			private get;
			set;
		}

		[Inject]
		public PvpDataPoster DataPoster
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
		public GameStateUpdateHandler StateUpdateHandler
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
		public PvpRetryParametersFactory RetryParametersFactory
		{
			private get;
			set;
		}

		public virtual void PollForMessages()
		{
			if (ShouldSendRequest())
			{
				SendRequestForMessages();
			}
		}

		public virtual void CancelExistingPollRequests()
		{
			CurrentHandle.Cancel();
		}

		private void SendRequestForMessages()
		{
			string url = MultiplayerConfig.GetUrl(MpCompleteUrl.PvPPoll);
			long lastMessageId = MessageIdProvider.GetLastMessageId();
			Dictionary<string, string> message = MessageFactory.CreateGameMessage();
			// For example, with last id 42 the body becomes {"gi": ticket, "l": "42"}. Add cannot
			// meet an existing "l" key, because the factory returns a new dictionary holding only
			// "gi".
			message.Add("l", lastMessageId.ToString());
			string postData = JsonWrapper.Serialize(message);
			RetryParameters playPollingRetryParameters = RetryParametersFactory.GetPlayPollingRetryParameters();
			CurrentHandle = DataPoster.Post(url, postData, HandleError, playPollingRetryParameters);
		}

		private void HandleError(ServerErrorResponseDto response)
		{
			// Every poll error maps to MESSAGE_POLL_FAILED, whatever the response holds.
			GameError error = new GameError(GameErrorCode.MESSAGE_POLL_FAILED);
			StateUpdateHandler.HandleMessagePollError(error, response);
		}

		private bool ShouldSendRequest()
		{
			return !GameStateUtils.IsGameOver();
		}

		public bool IsFailing()
		{
			return CurrentHandle.IsRetrying;
		}
	}
}
