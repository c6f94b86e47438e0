/*
 * Damage data: an amount, a lane id that defaults to -1, two flags, and a per-instance list of
 * EffectTagType marks. Handlers for this type never see the derived RedirectedDamageEffect.
 */
using System.Collections.Generic;

namespace BravoNor.Engine.Effects
{
    public class DamageEffect : Effect
    {
        public int DamageAmount;
        public int LaneId = -1;
        public bool WillKillHero;
        public bool ShowParticleEffect = true;
        public List<EffectTagType> Tags = new List<EffectTagType>();
    }
}
