using System;
using System.Collections.Generic;
using BravoNor.Core.Systems.Utilities;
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
        public EntityModel Model { private get; set; }

        [Inject]
        public PlayerEntityFinder PlayerEntityFinder { private get; set; }

        public Type PlayerFactionType;
        public bool IsForTeamupCard;

        public override bool Matches(Entity entity, EntityQueryContext context)
        {
            Lane lane = entity != null ? entity.GetComponent<Lane>() : null;
            if (lane == null)
            {
                return false;
            }
            IList<int> fighters = lane.GetFightersForPlayer(PlayerEntityFinder.FindFirstPlayerOfFaction(PlayerFactionType));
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
    }
}
