using BravoNor.Engine.Components;

namespace BravoNor.Engine
{
    /// <summary>
    /// Turns an effect entity into its effects for one target: one effect per effect descriptor
    /// it carries, in component order, with the mapped values of the triggering effect.
    /// </summary>
    public class EffectEntityConverter
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EffectDescriptorConverter DescriptorConverter { private get; set; }

        [Inject]
        public EffectValueCopier EffectValueCopier { private get; set; }

        /// <summary>
        /// The list comes from the pool and belongs to the caller.
        /// </summary>
        public virtual PoolableList<Effect> CreateEffects(Entity effectEntity, int targetId, EntityQueryContext context)
        {
            PoolableList<Effect> effects = Instances.Acquire<PoolableList<Effect>>();
            EffectEntity effectEntityComponent = effectEntity.GetComponent<EffectEntity>();
            int sourceId = effectEntityComponent != null ? effectEntityComponent.SourceId : -1;

            PoolableList<Component> descriptors = effectEntity.GetComponents<EffectDescriptor>();
            foreach (EffectDescriptor descriptor in descriptors)
            {
                Effect effect = DescriptorConverter.CreateEffect(descriptor, targetId, sourceId, effectEntity);
                EffectValueCopier.CopyValues(effectEntity, context.EffectData, effect);
                effects.Add(effect);
            }
            Instances.Return(descriptors);
            return effects;
        }
    }
}
