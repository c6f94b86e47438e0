using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// The outcome of a sync for each kind of data synced.
    /// </summary>
    public class ServerSyncResults
    {
        public Dictionary<SyncDataType, SyncStatus> SyncResults { get; } = new Dictionary<SyncDataType, SyncStatus>();
    }
}
