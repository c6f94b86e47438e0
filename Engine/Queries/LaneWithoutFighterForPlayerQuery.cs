using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches lanes in which PlayerId has no fighter.
    /// </summary>
    public class LaneWithoutFighterForPlayerQuery : EntityQuery
    {
        public int PlayerId = -1;

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Lane lane = entity.GetComponent<Lane>();
            return lane != null && lane.GetNumFightersForPlayer(PlayerId) == 0;
        }
    }
}
