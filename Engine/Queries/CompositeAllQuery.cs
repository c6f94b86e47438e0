namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches when every child matches (so always when it has none), checking children in order.
    /// </summary>
    public class CompositeAllQuery : CompositeQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            foreach (EntityQuery query in Queries)
            {
                if (!query.Matches(entity, context))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
