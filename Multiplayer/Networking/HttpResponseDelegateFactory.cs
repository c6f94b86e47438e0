/*
 * Builds HTTP response callbacks that log every reply and route it by status. A 200 passes the raw
 * body to the success callback. Any other status goes to the failure callback as a
 * ServerErrorResponseDto, parsed from the body when possible. The DTO built here always carries
 * the status code and requested URL.
 */
using BravoNor.Engine;
using BravoNor.Engine.Data;
using BravoNor.Engine.Dtos;
using System;

namespace BravoNor.Multiplayer.Networking
{
	public class HttpResponseDelegateFactory
	{
		private const string RESPONSE_LOG_FORMAT = "Response Received:\nurl: {0}\nstatus: {1}\nresponse: {2}\nbody: {3}";

		[Inject]
		public JsonClassDeserializationWrapper JsonSerializer { private get; set; }

		[Inject]
		public ChannelLogger ChannelLogger { private get; set; }

		public HttpResponseDelegate GenerateHttpResponseDelegate(string url,
			string body,
			System.Action<string> onSuccess,
			Action<ServerErrorResponseDto> onFailure)
		{
			return (status, responseBody) =>
			{
				// The message is built inside a lambda, so the string is formatted only if the
				// logger calls it.
				ChannelLogger.LogDebug("NET", () => {
					return string.Format(RESPONSE_LOG_FORMAT, url, status, responseBody, body);
				});

				if(IsSuccess(status))
				{
					onSuccess(responseBody);
					return;
				}

				HandleFailure(status, url, onFailure, responseBody);
			};
		}

		protected virtual bool IsSuccess(int statusCode)
		{
			// Only exactly 200 counts as success; 201 or 204 take the failure path.
			return statusCode == 200;
		}

		protected virtual void HandleFailure(int statusCode, string url, Action<ServerErrorResponseDto> onFailure, string responseBody)
		{
			onFailure(TryParseErrorResponse(statusCode, url, responseBody));
		}

		private ServerErrorResponseDto TryParseErrorResponse(int statusCode, string url, string responseBody)
		{
			// An empty or null body skips parsing and gets a fixed detail message.
			if(string.IsNullOrEmpty(responseBody))
			{
				return new ServerErrorResponseDto
				{
					ErrorDetail = "Empty response body",
					StatusCode = statusCode,
					RequestedUrl = url
				};
			}

			try
			{
				// A body that can't be deserialized into the DTO lands in the catch, which keeps
				// the raw body in ErrorDebug.
				ServerErrorResponseDto errorResponseDto = (ServerErrorResponseDto)JsonSerializer.Deserialize(typeof(ServerErrorResponseDto), responseBody);
				errorResponseDto.StatusCode = statusCode;
				errorResponseDto.RequestedUrl = url;

				return errorResponseDto;
			}
			catch(Exception )
			{
				return new ServerErrorResponseDto
				{
					ErrorDetail = "Could not parse ServerErrorResponseDto",
					ErrorDebug = responseBody,
					StatusCode = statusCode,
					RequestedUrl = url
				};
			}
		}
	}
}
