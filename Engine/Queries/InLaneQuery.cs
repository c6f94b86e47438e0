using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches cards currently placed in a lane (they carry a LaneElement).
    /// </summary>
    public class InLaneQuery : EntityQuery
    {
        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            return entity.HasComponent<LaneElement>();
        }
    }
}
