/*
 * A ContextEntityProvider that ignores the context and always returns null.
 */
using System.Diagnostics.CodeAnalysis;
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities
{
    [ExcludeFromCodeCoverage]
    public class NullContextEntityProvider : ContextEntityProvider
    {
        public Entity GetEntity(EntityQueryContext context)
        {
            return null;
        }
    }
}
