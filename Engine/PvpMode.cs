namespace BravoNor.Engine
{
    /// <summary>
    /// The kind of PvP match; sent to the server lower-cased ("normal", "leaguehistory").
    /// </summary>
    public enum PvpMode
    {
        Normal,
        LeagueHistory
    }
}
