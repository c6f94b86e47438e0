/*
 * Extends EffectIdsRecord with a group id and a per-instance list of blocker ids.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class MinHealthBlockRecord : EffectIdsRecord
    {
        public int EffectGroupId = -1;
        public List<int> BlockerIds = new List<int>();
    }
}
