namespace BravoNor.Engine.Components
{
    /// <summary>
    /// Base of the components that describe an effect a continuous effect entity applies to each of
    /// its targets.
    /// </summary>
    public abstract class EffectDescriptor : BaseComponent
    {
        /// <summary>
        /// A new effect (from instances) as described; the caller sets its source and target.
        /// </summary>
        public abstract Effect ToEffect(InstanceManager instances, Entity effectEntity);
    }
}
