namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Describes the ending result of a match.
    /// </summary>
    public enum MatchResult
    {
        /// <summary>
        /// No explicit values, so Loss is 0; inserting members shifts the numbers after them.
        /// </summary>
        Loss,
        Win,
        Tie
    }

    public enum MatchResultReason
    {
        Play,
        Inactivity,
    }
}
