// Stands in for the back-end data sync (an ISyncCoordinator implementation), which has no server here.
// SyncData answers every request made since the last sync at once, each callback once, with the status a test
// sets in Status (SUCCESS by default) for every requested kind of data.
using System;
using System.Collections.Generic;

namespace BravoNor.Engine
{
    public class StandInSyncCoordinator : ISyncCoordinator
    {
        private readonly List<SyncDataType> RequestedTypes = new List<SyncDataType>();
        private readonly List<Action<ServerSyncResults>> Callbacks = new List<Action<ServerSyncResults>>();

        public SyncStatus Status { get; set; } = SyncStatus.SUCCESS;

        public int SyncCount { get; private set; }

        public void RequestSyncLevel(SyncDataType dataType, SyncLevelRequired level, Action<ServerSyncResults> onComplete)
        {
            RequestedTypes.Add(dataType);
            if (!Callbacks.Contains(onComplete))
            {
                Callbacks.Add(onComplete);
            }
        }

        public void SyncData()
        {
            SyncCount++;
            ServerSyncResults results = new ServerSyncResults();
            foreach (SyncDataType dataType in RequestedTypes)
            {
                results.SyncResults[dataType] = Status;
            }
            Action<ServerSyncResults>[] callbacks = Callbacks.ToArray();
            RequestedTypes.Clear();
            Callbacks.Clear();
            foreach (Action<ServerSyncResults> callback in callbacks)
            {
                callback(results);
            }
        }
    }
}
