using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities whose MaxHealth carries at least one modifier.
    /// </summary>
    public class ModifiedHealthQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Health health = entity.GetComponent<Health>();
            return health != null && health.MaxHealth.Modifiers.Count > 0;
        }
    }
}
