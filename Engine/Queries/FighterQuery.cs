using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches fighter cards: cards with health.
    /// </summary>
    public class FighterQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            return entity.HasComponent<Card>() && entity.HasComponent<Health>();
        }
    }
}
