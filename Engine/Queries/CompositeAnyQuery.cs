namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches when at least one child matches (so never when it has none).
    /// </summary>
    public class CompositeAnyQuery : CompositeQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            foreach (EntityQuery query in Queries)
            {
                if (query.Matches(entity, context))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
