/*
 * Hands out play ids 0, 1, 2 and so on, one per call.
 */
namespace BravoNor.Multiplayer.Networking
{
    public class PlayIdProvider
    {
        private int PlayId;

        public virtual int NextPlayId()
        {
            return PlayId++;
        }
    }
}
