namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Names of WebRequestProcessor bindings.
	/// </summary>
	public enum WebRequestProcessorNamedType
	{
		AuthChecked
	}
}
