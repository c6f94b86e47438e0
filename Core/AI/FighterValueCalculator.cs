using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.AI
{
    /// <summary>
    /// Scores one fighter on the board from its current attack and health.
    /// </summary>
    public class FighterValueCalculator
    {
        [Inject]
        public AiGameStateScoringValues ScoringValues { private get; set; }

        [Inject]
        public AttackCalculator AttackCalculator { private get; set; }

        [Inject]
        public HealthCalculator HealthCalculator { private get; set; }

        /// <summary>
        /// (attack value + health value, plus the team-up position bonuses when the fighter shares
        /// its lane with an ally) * the card's fighter multiplier + the card's fighter addend.
        /// </summary>
        public virtual float GetFighterValue(Entity fighter, bool isTeamedUp, int orderInLane)
        {
            int attack = AttackCalculator.CalculateAttack(fighter.GetComponent<Attack>());
            int health = HealthCalculator.CalculateHealth(fighter.GetComponent<Health>());
            float value = ScoringValues.GetFighterAttackValue(attack) + ScoringValues.GetFighterHealthValue(health);
            if (isTeamedUp)
            {
                value += ScoringValues.GetAttackBonusForTeamupPosition(orderInLane);
                value += ScoringValues.GetHealthBonusForTeamupPosition(orderInLane);
            }
            int guid = Card.GetGuid(fighter);
            return value * ScoringValues.GetFighterValueMult(guid) + ScoringValues.GetFighterValueAdd(guid);
        }
    }
}
