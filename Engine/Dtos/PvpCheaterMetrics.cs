namespace BravoNor.Engine.Dtos
{
    /// <summary>
    /// Counts the plays the server rejected as possible cheating.
    /// </summary>
    public class PvpCheaterMetrics
    {
        public int TrackedCount { get; private set; }

        public virtual void Track()
        {
            TrackedCount++;
        }
    }
}
