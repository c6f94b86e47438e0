using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class MinHealthBlockRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int EffectGroupId = -1;
        public List<int> BlockerIds = new List<int>();

        public void SetDefaultIdsFromEffect(Effect effect)
        {
            SourceId = effect.SourceId;
            TargetId = effect.TargetId;
            EffectEntityId = effect.EffectEntityId;
        }
    }
}
