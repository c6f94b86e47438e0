using System.Collections.Generic;

namespace BravoNor.Engine
{
    /// <summary>
    /// Runs a query over every entity of the model, in id order. Each call fills a fresh pooled list at
    /// once, so the query may be returned before the result is read.
    /// </summary>
    public class EntityFinder
    {
        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        private EntityQueryContext DefaultContext;

        public PoolableList<Entity> FindEntities(EntityQuery query)
        {
            return FindEntities(query, null);
        }

        /// <summary>
        /// Without a context the query gets one that only knows the model (all ids -1).
        /// </summary>
        public PoolableList<Entity> FindEntities(EntityQuery query, EntityQueryContext context)
        {
            PoolableList<Entity> result = Instances.Acquire<PoolableList<Entity>>(false);
            EntityQueryContext queryContext = context ?? GetDefaultContext();
            IReadOnlyList<Entity> entities = Model.Entities;
            for (int i = 0; i < entities.Count; i++)
            {
                if (query.Matches(entities[i], queryContext))
                {
                    result.Add(entities[i]);
                }
            }
            return result;
        }

        private EntityQueryContext GetDefaultContext()
        {
            if (DefaultContext == null)
            {
                DefaultContext = new EntityQueryContext { Model = Model };
            }
            return DefaultContext;
        }
    }
}
