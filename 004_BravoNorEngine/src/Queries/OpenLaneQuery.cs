using System;
using System.Collections.Generic;
using BravoNor.Engine.Components;

namespace BravoNor.Engine.Queries
{
    /// <summary>
    /// Matches a lane where a fighter of the player of faction PlayerFactionType can still go: the
    /// player has no fighter there, or one fighter and either the new card or that fighter is a Teamup.
    /// </summary>
    public class OpenLaneQuery : EntityQuery
    {
        [Inject]
        public EntityModel Model { get; set; }

        public Type PlayerFactionType;
        public bool IsForTeamupCard;

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Lane lane = entity != null ? entity.GetComponent<Lane>() : null;
            if (lane == null)
            {
                return false;
            }
            IList<int> fighters = lane.GetFightersForPlayer(FindPlayerId());
            if (fighters == null)
            {
                return true;
            }
            if (fighters.Count >= 2)
            {
                return false;
            }
            return IsForTeamupCard || Model.GetEntityById(fighters[0]).HasComponent<Teamup>();
        }

        /// <summary>
        /// The first player entity (in id order) with the faction component, or -1.
        /// </summary>
        private int FindPlayerId()
        {
            foreach (Entity candidate in Model.GetAllEntities())
            {
                if (candidate.HasComponent<Components.Player>() && candidate.HasComponent(PlayerFactionType))
                {
                    return candidate.Id;
                }
            }
            return -1;
        }
    }
}
