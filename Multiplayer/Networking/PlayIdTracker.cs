/*
 * Remembers the highest play id seen and reads play ids from message data, turning anything
 * unusable into INVALID_ID.
 */
namespace BravoNor.Multiplayer.Networking
{
    using System.Collections.Generic;

    public class PlayIdTracker
    {
        public const int INVALID_ID = -1;

        private int LastPlayId = INVALID_ID;

        public virtual void TrackLastPlay(int playId)
        {
            // Ids only grow, so a message without a valid id (INVALID_ID) does not lower the mark.
            LastPlayId = System.Math.Max(LastPlayId, playId);
        }

        public virtual bool HasReceivedPlay(int playId)
        {
            // With LastPlayId at 5, ids 0 to 5 count as received and 6 does not. INVALID_ID never
            // counts, even before any play is tracked.
            return INVALID_ID < playId && playId <= LastPlayId;
        }

        public virtual int GetPlayIdFromData(Dictionary<string, object> data)
        {
            if (data == null)
            {
                return INVALID_ID;
            }

            object str;
            data.TryGetValue(PvPDataKey.PlayId, out str);

            try
            {
                // A missing key leaves str null and int.Parse throws; a non-string value fails the
                // cast. Both cases end as INVALID_ID.
                return int.Parse((string)str);
            }
            catch (System.Exception)
            {
                return INVALID_ID;
            }
        }
    }
}
