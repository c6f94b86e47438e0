/*
 * Holds card and hand ids and a per-instance list of target ids.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class PlayOneTimeEffectRecord : Record
    {
        public int CardId = -1;
        public int HandId = -1;
        public List<int> TargetIds = new List<int>();
    }
}
