/*
 * An enum with one member, CRITICAL_REQUIRED, whose value is 0.
 */
namespace BravoNor.Engine
{
    public enum SyncLevelRequired
    {
        CRITICAL_REQUIRED
    }
}
