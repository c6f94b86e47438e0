/*
 * Posts string data to a URL through the AuthChecked WebRequestProcessor and dispatches the reply.
 * The success body is parsed as JSON into a dictionary, turned into an executable by the response
 * command factory and executed at once. Failures go to the caller's error handler. Each request
 * carries auth-token and version headers, bypasses Unity's HTTP client, and logs retried failures
 * through ServerRequestErrorLogger.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System;
    using System.Collections.Generic;
    using BravoNor.Core.Serialization;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class PvpDataPoster
    {
        /// <summary>
        /// The named binding in PvpServerCommunicationBinder resolves this to
        /// AuthCheckedWebRequestProcessor.
        /// </summary>
        [Inject(WebRequestProcessorNamedType.AuthChecked)] public WebRequestProcessor WebRequester { private get; set; }
        [Inject] public WebRequestFactory WebRequestFactory { private get; set; }
        [Inject] public HttpResponseCommandFactory ResponseHandlerFactory { private get; set; }
        [Inject] public JsonWrapper JsonWrapper { private get; set; }
        [Inject] public ServerRequestErrorLogger ServerRequestErrorLogger { private get; set; }

        public virtual Cancelable Post(string url, string data, Action<ServerErrorResponseDto> errorHandler, RetryParameters retryData)
        {
            var request = CreatePostRequest(url, data, errorHandler, retryData);
            return WebRequester.Process(request);
        }
        
        public virtual Cancelable PostWithoutRetries(string url, string data, Action<ServerErrorResponseDto> errorHandler)
        {
            // When default(RetryParameters) gives zero counts, JsonWebRequestProcessor sends once
            // over HTTP and the first failure is final.
            var request = CreatePostRequest(url, data, errorHandler, default(RetryParameters));
            return WebRequester.Process(request);
        }

        private WebRequest CreatePostRequest(string url, string data, Action<ServerErrorResponseDto> errorHandler, RetryParameters retryData)
        {
            var request = WebRequestFactory.CreateStringPostRequest(url, data, true, SendToResponseHandler, errorHandler);
            WebRequestFactory.AddAuthTokenHeaders(request);
            WebRequestFactory.AddVersionsHeaders(request);
            request.RetryCount = retryData.RetryCount;
            request.ForcedRetryCount = retryData.ForcedRetryCount;
            request.RetryWaitTimeSeconds = retryData.RetryDelay;
            // Makes JsonWebRequestProcessor create its client with CreateWithoutUsingUnity.
            request.DontUseUnity = true;
            // Called with each error that leads to a retry, but not with the final one.
            request.RetryLogger = ServerRequestErrorLogger.LogError;
            return request;
        }

        private void SendToResponseHandler(string body)
        {
            // A body whose JSON is not an object gives null here, and that null is passed on to
            // Create as is.
            var response = JsonWrapper.Deserialize(body) as Dictionary<string, object>;
            var executable = ResponseHandlerFactory.Create(response);
            executable.Execute();
        }
    }
}
