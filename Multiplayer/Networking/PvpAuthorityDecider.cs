namespace BravoNor.Multiplayer.Networking
{
	/// <summary>
	/// Setting for who decides whether a play is valid: the client (default) or the PvP server.
	/// </summary>
	public class PvpAuthorityDecider
	{
		public bool UseServerAuthority { get; set; }

		public virtual bool IsUsingPvpServerAuthority()
		{
			return UseServerAuthority;
		}
	}
}
