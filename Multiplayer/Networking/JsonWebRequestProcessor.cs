/*
 * Sends WebRequests over HTTP (GET or POST) or through a forced-retry routine, and retries failed
 * ones up to the request's retry count, with an optional delay between tries. Process records the
 * request in a table of outstanding requests and returns a wrapper cancelable. Each new attempt or
 * wait swaps in as the wrapper's inner cancelable, so the caller's one handle always cancels the
 * current step. On success the entry is removed and then the response handler runs. A failure of
 * an outstanding request uses up one retry and reprocesses, or at zero removes the entry and calls
 * the error handler; a request must not be passed to Process again while its entry exists.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System;
    using System.Collections.Generic;
    using BravoNor.Engine;
    using BravoNor.Engine.Dtos;
    using BravoNor.Engine.Utilities;
    using strange.extensions.injector.api;

    public class JsonWebRequestProcessor : WebRequestProcessor
    {
        [Inject] public HttpFactory HttpFactory { private get; set; }
        [Inject] public ChannelLogger ChannelLogger { private get; set; }

        [Inject] public HttpResponseDelegateFactory ResponseDelegateFactory { private get; set; }
        /// <summary>
        /// Supplies the retry waits; the cancelable it returns becomes the wrapper's inner
        /// cancelable for the length of the wait.
        /// </summary>
        [Inject] public CancelableDelayHandler CancelableDelayHandler { private get; set; }
        [Inject] public IRoutineRunner RoutineRunner { private get; set; }
        
        /// <summary>
        /// One entry per in-flight request, kept from Process until success, final failure or
        /// Cancel. Its presence is what lets a failure be retried and what makes a second Process
        /// of the same request throw.
        /// </summary>
        private readonly Dictionary<WebRequest, OutstandingWebRequestState> OutstandingWebRequests =
            new Dictionary<WebRequest, OutstandingWebRequestState>();

        public Cancelable Process(WebRequest request)
        {
            // Without this check a second Process would overwrite the entry, losing the first
            // use's wrapper and remaining retry count.
            if (OutstandingWebRequests.ContainsKey(request))
            {
                throw new Exception("Attempting to Process an in-flight WebRequest");
            }

            var cancelable = new WrappedCancelable
            {
                RequestProcessor = this,
                Request = request
            };
            // RemainingRetryCount starts at RetryCount. With 2, the first and second failures
            // retry and the third is final: three attempts in all.
            var state = new OutstandingWebRequestState
            {
                CurrentCancelableHttpRequest = cancelable,
                RemainingRetryCount = request.RetryCount
            };
            OutstandingWebRequests[request] = state;

            var innerCancelable = SendRequest(request);
            // A retry started during the send has put its newer attempt in the wrapper already.
            if (cancelable.Cancelable == null)
            {
                cancelable.Cancelable = innerCancelable;
            }
            
            return cancelable;
        }

        private Cancelable SendRequest(WebRequest request)
        {
            // A ForcedRetryCount above zero sends no HTTP request from here; ForcedRetryCancelable
            // drives the attempt and is handed HandleRequestFailure as its failure path.
            if (request.ForcedRetryCount > 0)
            {
                return CreateAndStartForcedRetry(request);
            }

            return CreateAndStartHttpRequest(request);
        }

        private Cancelable CreateAndStartHttpRequest(WebRequest request)
        {
            var headers = BuildHeadersFromRequest(request);

            // DontUseUnity picks which HttpFactory method builds the client; PvpDataPoster sets it
            // to true.
            var http = request.DontUseUnity
                ? HttpFactory.CreateWithoutUsingUnity()
                : HttpFactory.CreateUsingOnlyUnity();

            if (!request.IsPost)
            {
                // Both callbacks capture request, so each reply is matched back to that request's
                // entry in the table.
                return DoGet(
                    http,
                    request.Url,
                    headers,
                    response => { HandleRequestSuccess(request, response); },
                    response => { HandleRequestFailure(request, response); }
                );
            }

            return DoPost(
                http,
                request.Url,
                request.RequestBody,
                headers,
                response => { HandleRequestSuccess(request, response); },
                response => { HandleRequestFailure(request, response); }
            );
        }

        private Cancelable CreateAndStartForcedRetry(WebRequest request)
        {
            var cancelable = new ForcedRetryCancelable(RoutineRunner, ChannelLogger, request, HandleRequestFailure);
            cancelable.Start();
            return cancelable;
        }
        
        /// <summary>
        /// Starts each retry, either directly or once a delay ends. Throws if the request was
        /// removed in the meantime by success, final failure or Cancel.
        /// </summary>
        protected void ReprocessRequest(WebRequest request)
        {
            if (!IsAnOutstanding(request))
            {
                throw new Exception("Attempting to re-process a WebRequest that is not in-flight");
            }

            // The wrapper is taken before sending: a send that finishes at once removes the entry,
            // and one that retries at once puts its newer attempt in the wrapper, which stays.
            var wrapper = OutstandingWebRequests[request].CurrentCancelableHttpRequest;
            wrapper.IsRetrying = true;
            var previous = wrapper.Cancelable;
            var innerCancelable = SendRequest(request);
            // If the send already retried, a newer cancelable is in the wrapper and must not be
            // overwritten by this older attempt's.
            if (wrapper.Cancelable == previous)
            {
                wrapper.Cancelable = innerCancelable;
            }
        }

        private Dictionary<string, string> BuildHeadersFromRequest(WebRequest request)
        {
            var headers = new Dictionary<string, string>();
            // Null providers give an empty header dictionary.
            if (request.HeaderProviders != null)
            {
                foreach (var provider in request.HeaderProviders)
                {
                    provider.AddHeaders(headers);
                }
            }

            return headers;
        }

        private void HandleRequestSuccess(WebRequest request, string successBody)
        {
            // Removed before the handler runs, so the handler may pass the same request to Process
            // again. If the request was already gone, for example after Cancel, the success
            // handler is still called.
            RemoveRequest(request);
            request.ResponseHandler.HandleSuccessResponse(successBody);
        }
        
        // Do not call externally
        // This method is called from the wrapped cancelable, usually when a request has be canceled but the underlying
        // implementation still calls a success or failure method.
        public void RemoveRequest(WebRequest request)
        {
            if (IsAnOutstanding(request))
            {
                OutstandingWebRequests[request].CurrentCancelableHttpRequest.IsRetrying = false;
                OutstandingWebRequests.Remove(request);
            }
        }

        private void HandleRequestFailure(WebRequest request, ServerErrorResponseDto errorDto)
        {
            // A request no longer in the table, for example after Cancel, is not retried and
            // reports its error at once.
            if (IsAnOutstanding(request))
            {
                DecideToRetryOrNot(request, errorDto);
            }
            else
            {
                request.ResponseHandler.HandleErrorResponse(errorDto);
            }
        }

        private bool IsAnOutstanding(WebRequest request)
        {
            return OutstandingWebRequests.ContainsKey(request);
        }

        private void DecideToRetryOrNot(WebRequest request, ServerErrorResponseDto errorDto)
        {
            var state = OutstandingWebRequests[request];

            if (ShouldStopTrying(state))
            {
                CleanupAndFireFinalErrorDelegate(request, errorDto);
                return;
            }

            // RetryLogger runs only for failures that are retried, so it must be set on any
            // request that can retry; the final failure goes to HandleErrorResponse instead.
            request.RetryLogger(errorDto);
            RetryRequest(request, state);
        }

        private void RetryRequest(WebRequest request, OutstandingWebRequestState state)
        {
            // Decremented before any wait, so the count already reflects the retry being
            // scheduled.
            state.RemainingRetryCount--;

            if (request.RetryWaitTimeSeconds > 0f)
            {
                WaitThenReprocessRequest(request, request.RetryWaitTimeSeconds);
            }
            else
            {
                // With no wait, the new attempt starts inside the failing attempt's callback.
                ReprocessRequest(request);
            }
        }

        private void CleanupAndFireFinalErrorDelegate(WebRequest request, ServerErrorResponseDto errorDto)
        {
            // Removed before the handler so the handler may resubmit the request.
            OutstandingWebRequests.Remove(request);
            request.ResponseHandler.HandleErrorResponse(errorDto);
        }
        
        private static bool ShouldStopTrying(OutstandingWebRequestState state)
        {
            // Compared with zero exactly, so a RetryCount of 0 makes the first failure final.
            return state.RemainingRetryCount == 0;
        }

        private void WaitThenReprocessRequest(WebRequest request, float seconds)
        {
            // The delay's cancelable replaces the wrapper's inner one, so a Cancel during the wait
            // stops the delay and removes the request.
            var cancelable = CancelableDelayHandler.Delay(seconds, () => OnReprocessDelayComplete(request));
            var wrapper = OutstandingWebRequests[request].CurrentCancelableHttpRequest;
            wrapper.IsRetrying = true;
            wrapper.Cancelable = cancelable;
        }

        private void OnReprocessDelayComplete(WebRequest request)
        {
            ReprocessRequest(request);
        }

        protected virtual Cancelable DoGet(IHttp http, string url, Dictionary<string, string> headers,
            Action<string> onSuccess, Action<ServerErrorResponseDto> onFailure)
        {
            // Only header names are logged, not their values.
            ChannelLogger.LogDebug("NET", () => string.Format("[JsonWebRequestProcessor] DoGet\n  url: {0}\n  headers: {1}", url, string.Join(", ", headers.Keys)));
            
            // A GET has no body, so the delegate factory gets an empty string.
            var responseDelegate = GenerateHttpResponseDelegate(url, string.Empty, onSuccess, onFailure);
            return http.Get(url, responseDelegate, headers);
        }

        protected virtual Cancelable DoPost(IHttp http, string url, string body, Dictionary<string, string> headers,
            Action<string> onSuccess, Action<ServerErrorResponseDto> onFailure)
        {
            ChannelLogger.LogDebug("NET", () => string.Format("[JsonWebRequestProcessor] DoPost\n  url: {0}\n  body: {1}\n  headers: {2}", url, body, string.Join(", ", headers.Keys)));
            
            var responseDelegate = GenerateHttpResponseDelegate(url, body, onSuccess, onFailure);
            return http.Post(url, body, responseDelegate, headers);
        }

        private HttpResponseDelegate GenerateHttpResponseDelegate(string url, string body, Action<string> onSuccess,
            Action<ServerErrorResponseDto> onFailure)
        {
            return ResponseDelegateFactory
                .GenerateHttpResponseDelegate(url, body, onSuccess, onFailure);
        }

        /// <summary>
        /// Per-request entry: the wrapper given to the caller and the retries left.
        /// </summary>
        protected class OutstandingWebRequestState
        {
            public WrappedCancelable CurrentCancelableHttpRequest;
            public int RemainingRetryCount;
        }

        /// <summary>
        /// The handle Process returns. It stays the same across retries while its inner Cancelable
        /// is swapped for each HTTP attempt, forced retry or wait.
        /// </summary>
        protected class WrappedCancelable : Cancelable
        {
            public Cancelable Cancelable;
            public JsonWebRequestProcessor RequestProcessor;
            public WebRequest Request;

            /// <summary>
            /// Set true when a retry or wait begins and cleared by RemoveRequest.
            /// </summary>
            public bool IsRetrying { get; set; }
            
            public void Cancel()
            {
                // Cancels the current inner step, then drops the entry so that a late failure from
                // it is not retried.
                Cancelable.Cancel();
                RequestProcessor.RemoveRequest(Request);
            }
        }
    }
}
