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

        /// <summary>
        /// Fills what the effect takes from its target, once the caller has set the ids; most
        /// effects take nothing.
        /// </summary>
        public virtual void SetTargetValues(Effect effect, EntityModel model)
        {
        }
    }
}
