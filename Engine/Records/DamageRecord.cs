/*
 * Extends EffectIdsRecord with damage results; the tag list starts empty for each instance, and
 * group and lane ids start at -1.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Records
{
    public class DamageRecord : EffectIdsRecord
    {
        public int AbsoluteHealth;
        public int DamageAmount;
        public int EffectGroupId = -1;
        public int LaneId = -1;
        public bool ShowParticleEffect;
        public bool WillKillHero;
        public List<EffectTagType> Tags = new List<EffectTagType>();
    }
}
