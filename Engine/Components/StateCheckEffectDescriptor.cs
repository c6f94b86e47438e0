using BravoNor.Engine.Effects;

namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Describes running the state checks (deaths, frenzy, super block) right after the current group of
    /// effects, so later abilities see their outcome; it needs no target.
    /// </summary>
    public class StateCheckEffectDescriptor : EffectDescriptor
    {
        public override Effect ToEffect(InstanceManager instances, Entity effectEntity)
        {
            return instances.Acquire<StateCheckEffect>();
        }
    }
}
