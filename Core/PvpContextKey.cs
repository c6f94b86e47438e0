/*
 * Keys for the local and remote services in a PvP context.
 */
namespace BravoNor.Core
{
    public enum PvpContextKey
    {
        LocalService,
        RemoteService,
    }
}
