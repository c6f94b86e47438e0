using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches the player entities other than SourcePlayerId.
    /// </summary>
    public class OpponentQuery : EntityQuery
    {
        public int SourcePlayerId = -1;

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            return entity.HasComponent<Components.Player>() && entity.Id != SourcePlayerId;
        }
    }
}
