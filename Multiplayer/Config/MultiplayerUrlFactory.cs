namespace BravoNor.Multiplayer.Config
{
	/// <summary>
	/// Builds endpoint URLs from the server's base address, a setting that defaults to this machine.
	/// Each endpoint's path is "/" followed by its MpCompleteUrl name, e.g. http://127.0.0.1:8780/MatchPoll.
	/// </summary>
	public class MultiplayerUrlFactory
	{
		public const string DefaultBaseUrl = "http://127.0.0.1:8780";

		public string BaseUrl { get; set; } = DefaultBaseUrl;

		public virtual string GetUrl(MpCompleteUrl url)
		{
			return BaseUrl.TrimEnd('/') + GetPath(url);
		}

		public static string GetPath(MpCompleteUrl url)
		{
			return "/" + url;
		}
	}
}
