/*
 * Gives the source entity of the context's effect entity. The source is found through the SourceId
 * in that entity's EffectEntity component. It returns null when the context has no effect entity
 * or that entity has no EffectEntity component.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Systems.Utilities
{
    public class EffectEntitySourceProvider : ContextEntityProvider
    {
        public Entity GetEntity(EntityQueryContext context)
        {
            Entity effectEntity = context.GetEffectEntity();
            return (effectEntity != null) ? GetSource(effectEntity, context) : null;
        }

        private Entity GetSource(Entity entity, EntityQueryContext context)
        {
            EffectEntity effectEntity = entity.GetComponent<EffectEntity>();
            // The source is resolved through the context, not through a model lookup.
            return (effectEntity != null) ? context.GetEntity(effectEntity.SourceId) : null;
        }
    }
}
