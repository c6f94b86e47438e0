/*
 * Posts the game-init request, built from the matchmaking ticket, to the init URL and turns post
 * errors into game-initialization errors. The returned handle is kept so CancelInit can stop the
 * request in flight.
 */
using BravoNor.Core.Serialization;
using BravoNor.Core.Utilities;
using BravoNor.Engine.Dtos;
using BravoNor.Multiplayer.Config;

namespace BravoNor.Multiplayer.Networking
{
	public class PvpGameInitializer
	{
		/// <summary>
		/// Starts as the null handle, so CancelInit has a handle to call Cancel on even before any
		/// post has been made.
		/// </summary>
		private Cancelable CurrentPost = NullCancelable.Instance;

		[Inject]
		public PvpDataPoster PvpDataPoster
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
		public GameStateUpdateHandler GameStateUpdateHandler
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

		public virtual void InitializeGame()
		{
			string url = MultiplayerConfig.GetUrl(MpCompleteUrl.InitGame);
			string postData = GetPostData();
			// Uses the polling retry settings, not the sending ones.
			RetryParameters playPollingRetryParameters = RetryParametersFactory.GetPlayPollingRetryParameters();
			CurrentPost = PvpDataPoster.Post(url, postData, HandleError, playPollingRetryParameters);
		}

		private void HandleError(ServerErrorResponseDto serverErrorResponse)
		{
			GameError error = GetError(serverErrorResponse);
			GameStateUpdateHandler.HandleGameInitializationError(error, serverErrorResponse);
		}

		private GameError GetError(ServerErrorResponseDto serverErrorResponse)
		{
			// Any non-zero error code maps to PLAY_REQUEST_INVALID, and code 0 maps to
			// PLAY_REQUEST_FAILED.
			if (serverErrorResponse.ErrorCode != 0)
			{
				return new GameError(GameErrorCode.PLAY_REQUEST_INVALID);
			}
			return new GameError(GameErrorCode.PLAY_REQUEST_FAILED);
		}

		private string GetPostData()
		{
			// The message dictionary holds only the "gi" ticket entry before it is serialized to
			// JSON.
			return JsonWrapper.Serialize(MessageFactory.CreateGameMessage());
		}

		public virtual void CancelInit()
		{
			CurrentPost.Cancel();
		}
	}
}
