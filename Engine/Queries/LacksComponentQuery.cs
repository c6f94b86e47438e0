/*
 * Matches entities lacking a component of ComponentType, the inverse of HasComponentQuery's test;
 * ComponentType must be set, by constructor or field, before Matches runs.
 */
using System;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities without a component of exactly ComponentType.
    /// </summary>
    public class LacksComponentQuery : EntityQuery
    {
        public Type ComponentType;

        public LacksComponentQuery()
        {
        }

        public LacksComponentQuery(Type componentType)
        {
            ComponentType = componentType;
        }

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            return !entity.HasComponent(ComponentType);
        }
    }
}
