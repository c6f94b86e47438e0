/*
 * Get and Post both build a request message and go through Send, which adds headers, starts
 * SendAsync with the token of a new PendingRequest, and queues that request's DeliverReply routine
 * on the runner. The PendingRequest is what the caller gets back as the Cancelable, so cancelling
 * it also cancels the token handed to the send. SendAsync disposes the request and response itself
 * and turns every exception into a status-0 Reply, so the reply task never faults. One static
 * HttpClient serves every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BravoNor.Engine.Utilities;
using BravoNor.Multiplayer.Networking;

namespace BravoNor.Engine
{
    /// <summary>
    /// IHttp on System.Net.Http. Requests run in the background; each reply is handed to its callback by a
    /// routine on the IRoutineRunner, so callbacks run on the client's loop, one at a time. A request that
    /// gets no reply (connection refused, timeout) reports status 0 with an empty body.
    /// </summary>
    public class SystemNetHttp : IHttp
    {
        /// <summary>
        /// Shared by all instances and requests; HttpClient supports concurrent SendAsync calls, so
        /// no locking is needed.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private readonly IRoutineRunner RoutineRunner;

        public SystemNetHttp(IRoutineRunner routineRunner)
        {
            RoutineRunner = routineRunner;
        }

        public Cancelable Get(string url, HttpResponseDelegate callback, Dictionary<string, string> headers)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url), callback, headers);
        }

        public Cancelable Post(string url, string body, HttpResponseDelegate callback, Dictionary<string, string> headers)
        {
            // A null body becomes empty UTF-8 string content, so a Post always has content and a
            // Content-Type header can be placed on it.
            HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(body ?? string.Empty, Encoding.UTF8)
            };
            return Send(message, callback, headers);
        }

        private Cancelable Send(HttpRequestMessage message, HttpResponseDelegate callback, Dictionary<string, string> headers)
        {
            AddHeaders(message, headers);
            PendingRequest request = new PendingRequest(callback);
            // The task is only stored, not awaited; DeliverReply polls it each frame, which is
            // what keeps the callback on the runner's loop.
            request.Reply = SendAsync(message, request.Cancellation.Token);
            RoutineRunner.StartCoroutine(request.DeliverReply());
            return request;
        }

        /// <summary>
        /// Content-Type goes on the content; other headers on the request.
        /// </summary>
        private static void AddHeaders(HttpRequestMessage message, Dictionary<string, string> headers)
        {
            if (headers == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                // Content-Type is a content header in System.Net.Http; the name is matched
                // ignoring case, and Parse throws on a malformed value, which reaches the Get or
                // Post caller because it happens before the send starts.
                if (message.Content != null && string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                }
                else
                {
                    // TryAddWithoutValidation returns false rather than throwing for a name the
                    // request header collection cannot hold.
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
        }

        private static async Task<Reply> SendAsync(HttpRequestMessage message, CancellationToken token)
        {
            try
            {
                using (message)
                using (HttpResponseMessage response = await Client.SendAsync(message, token).ConfigureAwait(false))
                {
                    // The body is read for every status, so an error reply such as 404 still
                    // passes its text to the callback.
                    string body = await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
                    return new Reply((int)response.StatusCode, body);
                }
            }
            catch (Exception)
            {
                // Catches cancellation, timeouts and connection failures alike, so Reply.Result
                // read in DeliverReply never throws.
                return new Reply(0, string.Empty);
            }
        }

        private struct Reply
        {
            public readonly int Status;
            public readonly string Body;

            public Reply(int status, string body)
            {
                Status = status;
                Body = body;
            }
        }

        /// <summary>
        /// Ties one request's token source, reply task and callback together; Send sets Reply
        /// before queueing the routine, so DeliverReply never reads it as null.
        /// </summary>
        private class PendingRequest : CancelableWait
        {
            public readonly CancellationTokenSource Cancellation = new CancellationTokenSource();
            public Task<Reply> Reply;
            private readonly HttpResponseDelegate Callback;

            public PendingRequest(HttpResponseDelegate callback)
            {
                Callback = callback;
            }

            /// <summary>
            /// The IsCancelled check makes a repeated call do nothing; cancelling the token source
            /// makes a running SendAsync end with status 0.
            /// </summary>
            public override void Cancel()
            {
                if (!IsCancelled)
                {
                    base.Cancel();
                    Cancellation.Cancel();
                }
            }

            /// <summary>
            /// Waits at least one frame, so a reply never reaches its handler during the call that sent it.
            /// </summary>
            public IEnumerator DeliverReply()
            {
                return WaitUntil(() => Reply.IsCompleted, () => Callback(Reply.Result.Status, Reply.Result.Body));
            }
        }
    }
}
