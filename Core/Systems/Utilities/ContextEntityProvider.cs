/*
 * Resolves one entity from an entity query context.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    public interface ContextEntityProvider
    {
        Entity GetEntity(EntityQueryContext context);
    }
}
