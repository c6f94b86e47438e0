using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes letting each target player play a fighter in the surprise phase, until their next
    /// play or phase end.
    /// </summary>
    public class CanPlayFighterInSurprisePhaseEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<CanPlayFighterInSurprisePhaseEffect>();
        }
    }
}
