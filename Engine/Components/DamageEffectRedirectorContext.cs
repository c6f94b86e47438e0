/*
 * Keeps the source, target and amount taken from a DamageEffect, so the damage that was replaced
 * can still be looked up.
 */
using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// The damage a redirecting effect entity replaced.
    /// </summary>
    public class DamageEffectRedirectorContext : BaseComponent
    {
        /// <summary>
        /// Both ids stay at -1 until FromOriginalEffect records an effect.
        /// </summary>
        public int OriginalSourceId = -1;
        public int OriginalTargetId = -1;
        public int DamageAmount;

        public void FromOriginalEffect(DamageEffect effect)
        {
            OriginalSourceId = effect.SourceId;
            OriginalTargetId = effect.TargetId;
            DamageAmount = effect.DamageAmount;
        }
    }
}
