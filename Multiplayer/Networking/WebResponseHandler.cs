using System;
using BravoNor.Engine.Dtos;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Receives the final outcome of a WebRequest: the body of a 200 reply, or the error.
	/// </summary>
	public class WebResponseHandler
	{
		private readonly Action<string> OnSuccess;

		private readonly Action<ServerErrorResponseDto> OnError;

		public WebResponseHandler(Action<string> onSuccess, Action<ServerErrorResponseDto> onError)
		{
			OnSuccess = onSuccess;
			OnError = onError;
		}

		public virtual void HandleSuccessResponse(string body)
		{
			OnSuccess(body);
		}

		public virtual void HandleErrorResponse(ServerErrorResponseDto error)
		{
			OnError(error);
		}
	}
}
