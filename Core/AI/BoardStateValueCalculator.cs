using System.Collections.Generic;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// The AI's score of a game state from one player's view: that player's side value minus the
    /// opponent's. A side is worth its hero's life value, plus each of its fighters (times the
    /// multiplier of the lane it stands in), plus the cards in its hand (the player's own cards
    /// through LocalCardInHandValueCalculator, the opponent's through
    /// OpponentCardInHandValueCalculator).
    /// </summary>
    public class BoardStateValueCalculator
    {
        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        [Inject]
        public HealthCalculator HealthCalculator { private get; set; }

        [Inject]
        public FighterValueCalculator FighterValueCalculator { private get; set; }

        [Inject]
        public LocalCardInHandValueCalculator LocalCardInHandValueCalculator { private get; set; }

        [Inject]
        public OpponentCardInHandValueCalculator OpponentCardInHandValueCalculator { private get; set; }

        public virtual float CalculateBoardState(EntityModel model, int playerId, int opponentId)
        {
            return CalculateSideValue(model, playerId, LocalCardInHandValueCalculator)
                - CalculateSideValue(model, opponentId, OpponentCardInHandValueCalculator);
        }

        private float CalculateSideValue(EntityModel model, int playerId, CardInHandValueCalculator handCalculator)
        {
            Entity player = model.GetEntityById(playerId);
            if (player == null)
            {
                return 0f;
            }
            return CalculateHeroValue(player) + CalculateFightersValue(model, playerId) + CalculateHandValue(model, player, handCalculator);
        }

        private float CalculateHeroValue(Entity player)
        {
            int health = HealthCalculator.CalculateHealth(player.GetComponent<Health>());
            return ScoringValues.GetHeroLifeValue(health < 0 ? 0 : health);
        }

        private float CalculateFightersValue(EntityModel model, int playerId)
        {
            float value = 0f;
            foreach (Entity laneEntity in model.GetAllEntities())
            {
                Lane lane = laneEntity.GetComponent<Lane>();
                if (lane == null)
                {
                    continue;
                }
                // No list at all when the player has no fighter in the lane.
                IList<int> fighterIds = lane.GetFightersForPlayer(playerId);
                if (fighterIds == null)
                {
                    continue;
                }
                bool isTeamedUp = fighterIds.Count > 1;
                float laneMultiplier = GetLaneMultiplier(laneEntity, lane.CombatOrderIndex);
                foreach (int fighterId in fighterIds)
                {
                    Entity fighter = model.GetEntityById(fighterId);
                    if (fighter == null)
                    {
                        continue;
                    }
                    float fighterValue = FighterValueCalculator.GetFighterValue(fighter, isTeamedUp, lane.GetOrderInLane(fighterId));
                    value += fighterValue * laneMultiplier;
                }
            }
            return value;
        }

        /// <summary>
        /// The terrain's multiplier minus its index penalty for each step of the lane's combat
        /// order index; 1 for a lane without terrain.
        /// </summary>
        private float GetLaneMultiplier(Entity laneEntity, int laneIndex)
        {
            switch (LaneUtils.GetLaneTypeFromEntity(laneEntity))
            {
                case LaneType.HighGround:
                    return ScoringValues.GetHighgroundLaneMultiplier() - ScoringValues.GetHighgroundLaneIndexPenalty() * laneIndex;
                case LaneType.Grassland:
                    return ScoringValues.GetGrassLaneMultiplier() - ScoringValues.GetGrassLaneIndexPenalty() * laneIndex;
                case LaneType.Water:
                    return ScoringValues.GetWaterLaneMultiplier() - ScoringValues.GetWaterLaneIndexPenalty() * laneIndex;
                default:
                    return 1f;
            }
        }

        private float CalculateHandValue(EntityModel model, Entity player, CardInHandValueCalculator handCalculator)
        {
            Entity handEntity = PlayerUtils.GetHandEntityFromPlayer(player, model);
            Hand hand = handEntity == null ? null : handEntity.GetComponent<Hand>();
            if (hand == null)
            {
                return 0f;
            }
            float value = 0f;
            foreach (int cardId in hand.CardIds)
            {
                Entity card = model.GetEntityById(cardId);
                if (card != null)
                {
                    value += handCalculator.GetValueForCardInHand(card);
                }
            }
            return value;
        }
    }
}
