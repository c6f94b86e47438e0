/*
 * Kinds of data a sync reports results for, keyed in ServerSyncResults.
 */
namespace BravoNor.Engine
{
    public enum SyncDataType
    {
        ITEMS,
        PLAYER
    }
}
