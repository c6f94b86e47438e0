using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class DamageRecord : Record
    {
        public int SourceId = -1;
        public int TargetId = -1;
        public int EffectEntityId = -1;
        public int AbsoluteHealth;
        public int DamageAmount;
        public int EffectGroupId = -1;
        public int LaneId = -1;
        public bool ShowParticleEffect;
        public bool WillKillHero;
        public List<EffectTagType> Tags = new List<EffectTagType>();
    }
}
