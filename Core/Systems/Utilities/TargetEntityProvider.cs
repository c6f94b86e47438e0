/*
 * Supplies a query context's target entity, the counterpart of SourceEntityProvider.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Systems.Utilities {
    public class TargetEntityProvider : ContextEntityProvider {
        public Entity GetEntity(EntityQueryContext context) {
            return context.GetTargetEntity();
        }
    }
}
