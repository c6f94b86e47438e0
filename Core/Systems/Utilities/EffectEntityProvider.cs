/*
 * Gives the context's effect entity as the entity it provides.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public class EffectEntityProvider : ContextEntityProvider
    {
        public Entity GetEntity(EntityQueryContext context)
        {
            return context.GetEffectEntity();
        }
    }
}
