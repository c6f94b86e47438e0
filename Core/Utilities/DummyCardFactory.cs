using BravoNor.Core.AI;
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class DummyCardFactory
    {
        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public AiGameStateScoringValues AiValues { private get; set; }

        /// <summary>
        /// Creates an entity with only Card, SunCost and Unplayable, so it has no attack, health or
        /// effects.
        /// </summary>
        public virtual Entity CreateDummyCard()
        {
            var dummyCard = EntityModel.CreateEntity();
            dummyCard.AddComponent<Card>();
            dummyCard.AddComponent<SunCost>();
            dummyCard.AddComponent<Unplayable>();
            return dummyCard;
        }

        public void DummifyCard(Entity card)
        {
            card.RemoveComponent<EffectEntities>();

            // Each ability is removed by its runtime type. This drops every concrete
            // GrantableAbility subclass present on the card.
            var grantableAbilities = card.GetComponents<GrantableAbility>();
            foreach (var grantableAbility in grantableAbilities)
            {
                card.RemoveComponent(grantableAbility.GetType());
            }

            // The old Attack and Health are removed before new ones are added. Their base values
            // then come only from AiValues, and both stats get the same number.
            card.RemoveComponent<Attack>();
            card.RemoveComponent<Health>();

            card.AddComponent<Attack>().AttackValue.BaseValue = AiValues.GetDummyGravestoneAttackHealthStat();
            card.AddComponent<Health>().MaxHealth.BaseValue = AiValues.GetDummyGravestoneAttackHealthStat();
        }
    }
}
