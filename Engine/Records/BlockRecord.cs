/*
 * Extends EffectIdsRecord with damage, blocks left, a hero-kill flag, and lane and group ids
 * (default -1).
 */
namespace BravoNor.Engine.Records
{
    public class BlockRecord : EffectIdsRecord
    {
        public int DamageAmount;
        public int BlocksRemaining;
        public int EffectGroupId = -1;
        public int LaneId = -1;
        public bool WillKillHero;
    }
}
