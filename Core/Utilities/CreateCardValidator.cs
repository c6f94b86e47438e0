using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    /// <summary>
    /// Whether a card made by an ability can take its place: the target is a lane, a water lane
    /// takes only aquatic cards, and the owner has a free slot there (two fighters share a lane
    /// only when one of them is a Teamup).
    /// </summary>
    public class CreateCardValidator
    {
        [Inject]
        public EntityModel Model { private get; set; }

        public virtual bool CanPlayCard(LanePlacementData placement)
        {
            Entity laneEntity = Model.GetEntityById(placement.LaneId);
            Entity card = Model.GetEntityById(placement.CardId);
            if (laneEntity == null || card == null)
            {
                return false;
            }

            Lane lane = laneEntity.GetComponent<Lane>();
            if (lane == null)
            {
                return false;
            }

            if (laneEntity.HasComponent<WaterTerrain>() && !card.HasComponent<Aquatic>())
            {
                return false;
            }

            IList<int> fighterIds = lane.GetFightersForPlayer(placement.PlayerId);
            if (fighterIds == null || fighterIds.Count == 0)
            {
                return true;
            }

            if (fighterIds.Count >= 2)
            {
                return false;
            }

            return card.HasComponent<Teamup>() || Model.GetEntityById(fighterIds[0]).HasComponent<Teamup>();
        }
    }
}
