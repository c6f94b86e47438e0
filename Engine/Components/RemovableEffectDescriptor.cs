namespace BravoNor.Engine.Components
{
    /// <summary>
    /// An effect description whose effect can be taken back from a target again.
    /// </summary>
    public abstract class RemovableEffectDescriptor : EffectDescriptor
    {
        /// <summary>
        /// A new effect (from instances) that undoes the described one; the caller sets its source and
        /// target.
        /// </summary>
        public abstract Effect ToRemovalEffect(InstanceManager instances, Entity effectEntity);

        /// <summary>
        /// The group of the modifiers an effect entity's effects add, so that its removal effects
        /// take back those and no others.
        /// </summary>
        protected static string GetGroupId(Entity effectEntity)
        {
            return effectEntity.Id.ToString();
        }
    }
}
