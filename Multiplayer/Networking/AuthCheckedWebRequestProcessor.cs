/*
 * Holds each web request until the auth token checker reports ready, then passes it to an injected
 * inner processor. Process returns a cancelable at once. The inner cancelable exists only after
 * the checker's callback, so Cancel and IsRetrying depend on how far that callback has got.
 */
using BravoNor.Multiplayer.Identity;

namespace BravoNor.Multiplayer.Networking
{
	public class AuthCheckedWebRequestProcessor : WebRequestProcessor
	{
		[Inject]
		public ValidAuthTokenChecker ValidAuthTokenChecker { private get; set; }

		[Inject]
		public WebRequestProcessor WebRequestProcessor { private get; set; }


		public Cancelable Process(WebRequest request)
		{
			AuthCheckCancelable cancelable = new AuthCheckCancelable(request, this.WebRequestProcessor, ValidAuthTokenChecker);
			cancelable.Start();
			return cancelable;
		}

		private class AuthCheckCancelable : Cancelable
		{
			private Cancelable WrappedCancelable;
			private WebRequest WebRequest;
			private readonly WebRequestProcessor WebRequestProcessor;
			private readonly ValidAuthTokenChecker ValidAuthTokenChecker;


			public AuthCheckCancelable(WebRequest webRequest, WebRequestProcessor webRequestProcessor,
				ValidAuthTokenChecker validAuthTokenChecker)
			{
				this.WebRequest = webRequest;
				this.WebRequestProcessor = webRequestProcessor;
				ValidAuthTokenChecker = validAuthTokenChecker;
			}

			public void Start()
			{
				ValidAuthTokenChecker.InvokeWhenReady(HandleAuthReady);
			}

			private void HandleAuthReady()
			{
				// Cancel nulls WebRequest, so a request cancelled before auth was ready is never
				// sent.
				if(this.WebRequest == null)
				{
					return;
				}

				WrappedCancelable = this.WebRequestProcessor.Process(this.WebRequest);
			}

			public void Cancel()
			{
				// Clearing the request first stops a later HandleAuthReady from sending it. If it
				// was already sent, the inner cancelable is cancelled as well.
				this.WebRequest = null;
				if(WrappedCancelable != null)
				{
					WrappedCancelable.Cancel();
				}
			}

			public bool IsRetrying
			{
				get
				{
					// Before the request is sent there is no inner cancelable, so this reads
					// false.
					return this.WrappedCancelable != null && this.WrappedCancelable.IsRetrying;
				}
			}
		}
	}
}
