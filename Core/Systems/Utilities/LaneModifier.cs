/*
 * Places cards into lanes and takes them out. Placing gives the card LaneCombatHistory,
 * LethalDamageList and a LaneElement listing its lane ids, then registers it with the Lane
 * component as a fighter for the player. Removal walks the card's LaneElement, removes the fighter
 * from each listed lane, and drops the LaneElement.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class LaneModifier
    {
        [Inject]
        public EntityModel Entities { private get; set; }


        public void PlayCardInLane(int cardId, int laneId, int playerId)
        {
            // The id-only overload always places the card at order 0 and discards the value that
            // Lane returns.
            LanePlacementData placement = new LanePlacementData
            {
                CardId = cardId,
                LaneId = laneId,
                PlayerId = playerId,
                OrderInLane = 0
            };

            PlayCardInLane(placement);
        }

        public int PlayCardInLane(LanePlacementData placement)
        {
            AddLaneToCard(placement.CardId, placement.LaneId);
            return AddCardToLane(placement);
        }

        private int AddCardToLane(LanePlacementData placement)
        {
            Entity laneEntity = Entities.GetEntityById(placement.LaneId);
            Lane lane = laneEntity.GetComponent<Lane>();
            return lane.AddFighterForPlayer(placement);
        }

        private void AddLaneToCard(int cardId, int laneId)
        {
            Entity cardEntity = Entities.GetEntityById(cardId);
            // GetOrAdd keeps existing history and lethal damage data when a card enters another
            // lane.
            cardEntity.GetOrAddComponent<LaneCombatHistory>();
            cardEntity.GetOrAddComponent<LethalDamageList>();

            LaneElement laneComp = cardEntity.GetOrAddComponent<LaneElement>();
            // A card can be listed in several lanes, and RemoveCardFromLane later clears it from
            // each of them.
            laneComp.LaneIds.Add(laneId);
        }

        public virtual void RemoveCardFromLane(int cardId)
        {
            Entity cardEntity = Entities.GetEntityById(cardId);
            LaneElement laneComp = cardEntity.GetComponent<LaneElement>();
            if (laneComp == null)
            {
                return;
            }

            foreach (int laneId in laneComp.LaneIds)
            {
                RemoveFighterFromPlayerFightersInLane(laneId, cardEntity.Id);
            }

            // LaneCombatHistory and LethalDamageList stay on the card; only LaneElement is
            // removed.
            cardEntity.RemoveComponent<LaneElement>();
        }

        private void RemoveFighterFromPlayerFightersInLane(int laneId, int cardId)
        {
            Entity laneEntity = Entities.GetEntityById(laneId);
            laneEntity.GetComponent<Lane>().RemoveFighter(cardId);
        }
    }
}
