using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities with a Health component whose current health is 0 or less.
    /// </summary>
    public class ZeroHealthQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Health health = entity.GetComponent<Health>();
            return health != null && health.CalculateHealth() <= 0;
        }
    }
}
