using System.Collections.Generic;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// A query made of child queries. Returning it to the pool returns its children too.
    /// </summary>
    public abstract class CompositeQuery : EntityQuery
    {
        public List<EntityQuery> Queries = new List<EntityQuery>();

        public void AddQuery(EntityQuery query)
        {
            Queries.Add(query);
        }

        public override void HandleReturnToPool(InstanceManager instanceManager)
        {
            foreach (EntityQuery query in Queries)
            {
                instanceManager.Return(query);
            }
            Queries.Clear();
        }
    }
}
