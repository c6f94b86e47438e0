using BravoNor.Engine.Components;

namespace BravoNor.Engine.Effects
{
    /// <summary>
    /// Carries an Amount, an ActivationTime, an EffectDuration and a GroupId string.
    /// </summary>
    public class GainSunEffect : Effect
    {
        public int Amount;
        public ActivationTime ActivationTime;
        public EffectDuration Duration;
        public string GroupId;
    }
}
