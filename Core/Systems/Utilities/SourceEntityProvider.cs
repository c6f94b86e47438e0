/*
 * Supplies a query context's source entity wherever a ContextEntityProvider is expected.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities {
    public class SourceEntityProvider : ContextEntityProvider {
        public Entity GetEntity(EntityQueryContext context) {
            return context.GetSourceEntity();
        }
    }
}
