/*
 * Fails a request on purpose one frame later and uses up one of the request's forced retries. It
 * passes a RETRY_EXCEEDED error to the callback, and a Cancel before that frame suppresses the
 * callback.
 */
using BravoNor.Engine;
using BravoNor.Engine.Dtos;
using BravoNor.Engine.Utilities;
using System;
using System.Collections;

namespace BravoNor.Multiplayer.Networking
{
	public class ForcedRetryCancelable : Cancelable
	{
		private readonly IRoutineRunner RoutineRunner;
		private readonly ChannelLogger Logger;
		private readonly WebRequest Request;
		private readonly Action<WebRequest, ServerErrorResponseDto> Callback;
		private bool IsCancelled;

		public ForcedRetryCancelable(IRoutineRunner routineRunner, ChannelLogger logger, WebRequest request,
			Action<WebRequest, ServerErrorResponseDto> callback)
		{
			RoutineRunner = routineRunner;
			Logger = logger;
			Request = request;
			Callback = callback;
		}

		public void Start()
		{
			// The count drops at Start, not at completion, so a forced failure that is cancelled
			// still uses one up.
			Request.ForcedRetryCount--;
			RoutineRunner.StartCoroutine(WaitOneFrameThenCompete());
		}

		private IEnumerator WaitOneFrameThenCompete()
		{
			yield return null;

			if(!IsCancelled)
			{
				Complete();
			}
		}

		private void Complete()
		{
			Logger.LogDebug("NET", string.Format("Forced failure of {0}", Request.Url));
			ServerErrorResponseDto response = new ServerErrorResponseDto
			{
				ErrorCode = Engine.Dtos.ServerErrorResponseDto.ErrorCodes.RETRY_EXCEEDED
			};
			Callback(Request, response);
		}

		public bool IsRetrying
		{
			// Reports retrying in every state, including after cancel or completion.
			get { return true; }
		}

		public void Cancel()
		{
			IsCancelled = true;
		}
	}
}
