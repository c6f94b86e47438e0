/*
 * Predicts what happens when a fighter is played into a lane. It adds up the ally attack, then
 * judges each opponent's front fighter, or the opponent player when no fighter stands there,
 * against that total. Last it compares the attack of active enemies against the ally combatant's
 * health. Enemy entries must exist before the ally entry because ally survival is computed from
 * them. The caller owns the pooled result.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Components;
using BravoNor.Core.Systems.Utilities;

namespace BravoNor.Core.Utilities
{
    public class LaneCombatUtils
    {
        [Inject] public InstanceManager Instances { private get; set; }
        [Inject] public EntityFinder Finder { private get; set; }
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public AttackCalculator AttackCalculator { private get; set; }
        [Inject] public HealthCalculator HealthCalculator { private get; set; }

        public LaneCombatResult GetCombatResult(int cardId, int laneId, int orderInLane)
        {
            Lane lane = GetLane(laneId);
            Entity cardEntity = Model.GetEntityById(cardId);
            return GetCombatResult(cardEntity, lane, orderInLane);
        }

        /// <summary>
        /// Enemy data is added before ally data because AddAllyCombatantData sums the attack of the
        /// enemy entries already stored in the result.
        /// </summary>
        public LaneCombatResult GetCombatResult(Entity cardEntity, Lane lane, int orderInLane)
        {
            int allyPlayerId = GetOwningPlayerId(cardEntity);
            Entity allyCombatant = GetAllyCombatant(orderInLane, cardEntity, lane, allyPlayerId);
            int totalAllyAttack = GetTotalAllyAttack(cardEntity, allyPlayerId, lane);
            LaneCombatResult result = Instances.Acquire<LaneCombatResult>();
            AddEnemyCombatantData(result, allyPlayerId, totalAllyAttack, lane);
            AddAllyCombatantData(result, allyCombatant);
            return result;
        }

        private Lane GetLane(int laneId)
        {
            return Model.GetEntityById(laneId).GetComponent<Lane>();
        }

        private void AddAllyCombatantData(LaneCombatResult result, Entity allyCombatant)
        {
            // The ally survives only with health strictly above the combined attack; for example,
            // enemies with attack 3 and 2 where the second is face-down give a total of 3, so
            // health 3 does not survive.
            int totalEnemyAttack = GetEnemyAttack(result);
            int allyHealth = GetHealth(allyCombatant);
            result.AllyCombatantData.Id = allyCombatant.Id;
            result.AllyCombatantData.WillSurvive = allyHealth > totalEnemyAttack;
        }

        private void AddEnemyCombatantData(LaneCombatResult result, int allyPlayerId, int totalAllyAttack, Lane lane)
        {
            foreach (Entity enemyPlayer in FindOpponents(allyPlayerId))
            {
                LaneCombatantData enemyCombatantData = Instances.Acquire<LaneCombatantData>();
                Entity enemyCombatant = GetEnemyCombatant(enemyPlayer, lane);

                enemyCombatantData.Id = enemyCombatant.Id;
                enemyCombatantData.IsPlayer = enemyCombatant.HasComponent<Player>();
                enemyCombatantData.WillSurvive = EnemyWillSurvive(enemyCombatant, totalAllyAttack);

                result.EnemyCombatantData.Add(enemyCombatantData);
            }
        }

        private Entity GetEnemyCombatant(Entity enemyPlayer, Lane lane)
        {
            int enemyFighterId = lane.GetFrontFighterForPlayer(enemyPlayer.Id);
            if (-1 != enemyFighterId)
            {
                return Model.GetEntityById(enemyFighterId);
            }
            return enemyPlayer;
        }

        /// <summary>
        /// For a surprise play (order above 0) the existing front fighter takes the fight, and it
        /// falls back to the played card when the lane has none.
        /// </summary>
        private Entity GetAllyCombatant(int orderInLane, Entity cardEntity, Lane lane, int ownerId)
        {
            // This assumes that this is only being used for fighter cards.
            Entity allyCombatant = cardEntity;
            if (orderInLane > 0) // This is a surprise play.
            {
                int allyFighterId = lane.GetFrontFighterForPlayer(ownerId);
                if (-1 != allyFighterId)
                {
                    allyCombatant = Model.GetEntityById(allyFighterId);
                }
            }

            return allyCombatant;
        }

        private int GetEnemyAttack(LaneCombatResult result)
        {
            int attackTotal = 0;
            foreach (var enemyData in result.EnemyCombatantData)
            {
                Entity combatant = Model.GetEntityById(enemyData.Id);
                if (IsActiveCombatant(combatant))
                {
                    attackTotal += GetAttack(combatant);
                }
            }
            return attackTotal;
        }

        private int GetOwningPlayerId(Entity card)
        {
            return card.GetComponent<Owner>().OwnerId;
        }

        private IEnumerable<Entity> FindOpponents(int playerId)
        {
            var opponentQuery = Instances.Acquire<OpponentQuery>();
            opponentQuery.SourcePlayerId = playerId; // Assuming that the combat happening is between a player card and not a trap card.
            var players = Finder.FindEntities(opponentQuery);
            Instances.Return(opponentQuery);
            return players;
        }

        /// <summary>
        /// Slowed combatants and entities without an Attack component both count as 0 attack.
        /// </summary>
        private int GetAttack(Entity entity)
        {
            // A Slowed combatant has an attack of 0.
            if (entity.HasComponent<Slowed>())
            {
                return 0;
            }

            var attack = entity.GetComponent<Attack>();
            if (attack == null)
            {
                return 0;
            }
            return AttackCalculator.CalculateAttack(attack);
        }

        private int GetHealth(Entity entity)
        {
            var health = entity.GetComponent<Health>();
            if (health == null)
            {
                return 0;
            }
            return HealthCalculator.CalculateHealth(health);
        }

        /// <summary>
        /// A face-down defender always survives. Otherwise it survives only when the attack is
        /// strictly below its health, so 4 attack against 4 health kills it.
        /// </summary>
        public bool EnemyWillSurvive(Entity defender, int attack)
        {
            if (!IsActiveCombatant(defender))
            {
                return true;
            }

            var defense = GetHealth(defender);
            return attack < defense;
        }

        /// <summary>
        /// Adds the played card's attack to the attack of every allied fighter already in the lane,
        /// front one included; a null fighter list leaves just the card's own attack.
        /// </summary>
        private int GetTotalAllyAttack(Entity playingCard, int playerId, Lane lane)
        {
            int attackTotal = GetAttack(playingCard);

            var alliedFighterIds = lane.GetFightersForPlayer(playerId);
            if (alliedFighterIds != null)
            {
                foreach (var fighterId in alliedFighterIds)
                {
                    Entity fighterCard = Model.GetEntityById(fighterId);
                    attackTotal += GetAttack(fighterCard);
                }
            }

            return attackTotal;
        }

        /// <summary>
        /// The FaceDown component is the only thing checked, so any other entity counts as an
        /// active combatant.
        /// </summary>
        public bool IsActiveCombatant(Entity entity)
        {
            // A FaceDown card has no attack or health, so it is not an active combatant.
            if(entity.HasComponent<FaceDown>())
            {
                return false;
            }
            return true;
        }
    }
}
