/*
 * Sends plays one at a time, in the order they were posted. The head of the queue is the request
 * in flight. It leaves the queue when PvpPlayResponseExecutable reports completion or when the
 * poster reports an error, and then the next request, if any, is sent. Errors are also reported to
 * the game state handler.
 */
using System;
using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpPlayPoster
	{
		/// <summary>
		/// One queued post together with its own completion callbacks.
		/// </summary>
		private struct PlayRequest
		{
			public readonly string Url;

			public readonly string Data;

			public readonly Action OnSuccess;

			public readonly Action OnFailure;

			public PlayRequest(string url, string data, Action onSuccess, Action onFailure)
			{
				Url = url;
				Data = data;
				OnSuccess = onSuccess;
				OnFailure = onFailure;
			}
		}

		private const int INT_SERVER_ERROR_STATUS = 500;

		private readonly Queue<PlayRequest> Requests = new Queue<PlayRequest>();

		[Inject]
		public PvpDataPoster Poster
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
		public PvpRetryParametersFactory RetryParametersFactory
		{
			private get;
			set;
		}

		public virtual void Post(string url, string data)
		{
			Post(url, data, NullHandler, NullHandler);
		}

		public virtual void Post(string url, string data, Action onSuccess, Action onFailure)
		{
			PlayRequest item = new PlayRequest(url, data, onSuccess, onFailure);
			Requests.Enqueue(item);
			// A count of 1 means the queue was empty before this item. For example, posting A
			// sends it at once, while posting B during A only queues B until A completes.
			if (NotCurrentlyPosting())
			{
				PostNextInQueue();
			}
		}

		private void HandleError(ServerErrorResponseDto serverErrorResponse)
		{
			// The failing request leaves the queue and the next one is sent.
			PlayRequest failed = Requests.Dequeue();
			if (Requests.Count > 0)
			{
				// The next request is sent before the failed request's callback and the error
				// report run.
				PostNextInQueue();
			}
			failed.OnFailure();
			GameError error = GameGameErrorBasedOn(serverErrorResponse);
			StateUpdateHandler.HandleSendPlayError(error, serverErrorResponse);
		}

		private GameError GameGameErrorBasedOn(ServerErrorResponseDto serverErrorResponse)
		{
			GameError gameError = new GameError(GameErrorCode.MESSAGE_POLL_FAILED);
			// Only status 500 gives SEND_PLAY_FAILED; any other status, such as 404, stays
			// MESSAGE_POLL_FAILED.
			if (INT_SERVER_ERROR_STATUS == serverErrorResponse.StatusCode)
			{
				gameError.ErrorCode = GameErrorCode.SEND_PLAY_FAILED;
			}
			return gameError;
		}

		private bool NotCurrentlyPosting()
		{
			return Requests.Count <= 1;
		}

		public virtual void HandlePostComplete()
		{
			// A completion that arrives with nothing queued is ignored.
			if (Requests.Count <= 0)
			{
				return;
			}
			Requests.Dequeue().OnSuccess();
			if (Requests.Count > 0)
			{
				PostNextInQueue();
			}
		}

		private void PostNextInQueue()
		{
			PlayRequest playRequest = Requests.Peek();
			RetryParameters playSendingRetryParameters = RetryParametersFactory.GetPlaySendingRetryParameters();
			Poster.Post(playRequest.Url, playRequest.Data, HandleError, playSendingRetryParameters);
		}

		public void NullHandler()
		{
		}
	}
}
