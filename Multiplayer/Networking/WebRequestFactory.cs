/*
 * Builds POST requests whose outcome goes to a WebResponseHandler wrapping the given callbacks,
 * and attaches header providers instead of header values. Headers are written only when a request
 * is sent. Fixed values such as the content type and client version are captured when the provider
 * is made. The auth provider reads the token at send time and adds nothing while it is null or
 * empty. Each Add method appends another provider, so calling one twice adds a second provider for
 * the same header.
 */
using System;
using System.Collections.Generic;
using BravoNor.Engine.Dtos;
using BravoNor.Multiplayer.Identity;

namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Creates WebRequests and adds the headers the server reads: the sign-in token and the client version.
	/// </summary>
	public class WebRequestFactory
	{
		public const string AuthTokenHeader = "Authorization";

		public const string ClientVersionHeader = "X-Client-Version";

		public const string ContentTypeHeader = "Content-Type";

		[Inject]
		public ValidAuthTokenChecker AuthTokenChecker { private get; set; }

		public virtual WebRequest CreateStringPostRequest(string url, string body, bool isJson,
			Action<string> onSuccess, Action<ServerErrorResponseDto> onError)
		{
			WebRequest request = new WebRequest
			{
				Url = url,
				RequestBody = body,
				IsPost = true,
				ResponseHandler = new WebResponseHandler(onSuccess, onError)
			};
			// Only JSON bodies get a Content-Type header; other bodies are sent without one.
			if (isJson)
			{
				request.HeaderProviders.Add(new FixedHeaderProvider(ContentTypeHeader, "application/json"));
			}
			return request;
		}

		/// <summary>
		/// The token is read when the request is sent, so a request that waited for sign-in carries the new one.
		/// </summary>
		public virtual void AddAuthTokenHeaders(WebRequest request)
		{
			request.HeaderProviders.Add(new AuthTokenHeaderProvider(AuthTokenChecker));
		}

		public virtual void AddVersionsHeaders(WebRequest request)
		{
			// The value is this assembly's version in four dot-separated parts, for example
			// 1.2.0.0.
			string version = typeof(WebRequestFactory).Assembly.GetName().Version.ToString();
			request.HeaderProviders.Add(new FixedHeaderProvider(ClientVersionHeader, version));
		}

		private class FixedHeaderProvider : HeaderProvider
		{
			private readonly string Name;
			private readonly string Value;

			public FixedHeaderProvider(string name, string value)
			{
				Name = name;
				Value = value;
			}

			public void AddHeaders(Dictionary<string, string> headers)
			{
				// Uses indexer assignment, so a provider that runs later with the same name
				// replaces the value instead of throwing.
				headers[Name] = Value;
			}
		}

		private class AuthTokenHeaderProvider : HeaderProvider
		{
			private readonly ValidAuthTokenChecker TokenChecker;

			public AuthTokenHeaderProvider(ValidAuthTokenChecker tokenChecker)
			{
				TokenChecker = tokenChecker;
			}

			public void AddHeaders(Dictionary<string, string> headers)
			{
				if (!string.IsNullOrEmpty(TokenChecker.AuthToken))
				{
					headers[AuthTokenHeader] = "Bearer " + TokenChecker.AuthToken;
				}
			}
		}
	}
}
