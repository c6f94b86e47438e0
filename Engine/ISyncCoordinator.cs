using System;

namespace BravoNor.Engine
{
    /// <summary>
    /// Synchronises the player's data with the back end: callers request a level for each kind of data, then
    /// SyncData runs one sync and answers each request's callback.
    /// </summary>
    public interface ISyncCoordinator
    {
        void RequestSyncLevel(SyncDataType dataType, SyncLevelRequired level, Action<ServerSyncResults> onComplete);

        void SyncData();
    }
}
