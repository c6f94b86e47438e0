namespace BravoNor.Engine
{
    /// <summary>
    /// The default (NOT_SYNCED) is what a data type without a result reads as.
    /// </summary>
    public enum SyncStatus
    {
        NOT_SYNCED = 0,
        SUCCESS = 1,
        FAILED = 2
    }
}
