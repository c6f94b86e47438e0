using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities with health above 0 that are not already dead. Needs no context.
    /// </summary>
    public class IsAliveQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Health health = entity.GetComponent<Health>();
            return health != null && health.CalculateHealth() > 0 && !entity.HasComponent<Dead>();
        }
    }
}
