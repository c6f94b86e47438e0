using System;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches entities that have a component of exactly ComponentType.
    /// </summary>
    public class HasComponentQuery : EntityQuery
    {
        public Type ComponentType;

        public HasComponentQuery()
        {
        }

        public HasComponentQuery(Type componentType)
        {
            ComponentType = componentType;
        }

        /// <summary>
        /// A pooled query for T; the caller returns it.
        /// </summary>
        public static HasComponentQuery GetInstance<T>(InstanceManager instances)
        {
            return GetInstance(typeof(T), instances);
        }

        public static HasComponentQuery GetInstance(Type componentType, InstanceManager instances)
        {
            HasComponentQuery query = instances.Acquire<HasComponentQuery>(false);
            query.ComponentType = componentType;
            return query;
        }

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            return entity.HasComponent(ComponentType);
        }
    }
}
