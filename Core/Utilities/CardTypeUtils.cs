/*
 * Answers card-type and stat questions about cards in the injected EntityModel, mostly by checking
 * whether the card entity carries a given component. The id overloads look the entity up through
 * EntityUtils with the model, while the Entity overloads test the entity they are given. A fighter
 * is any card with a Health component; the other type checks use the Burst, Environment,
 * Superpower and Teamup components. Rarity, faction, health and attack lookups read further
 * components, and the primary-superpower check combines the player's hero config with the card.
 */
using BravoNor.Engine;

namespace BravoNor.Core.Utilities
{
    using BravoNor.Core.Data;
    using BravoNor.Core.Services;
    using BravoNor.Engine.Components;

    public class CardTypeUtils
    {
        
        [Inject]
        public EntityModel EntityModel { private get; set; }

        public virtual bool IsFighterCard(int cardId)
        {
            return IsType<Health>(cardId);
        }

        public virtual bool IsFighterCard(Entity card)
        {
            return IsType<Health>(card);
        }
        public virtual bool IsBurstCard(int cardId)
        {
            return IsType<Burst>(cardId);
        }

        public virtual bool IsEnvironment(int cardId)
        {
            return IsType<Environment>(cardId);
        }

        public virtual bool IsEnvironment(Entity card)
        {
            return IsType<Environment>(card);
        }

        public virtual bool IsSuperPower(int cardId)
        {
            return IsType<Superpower>(cardId);
        }

        public bool IsTeamup(int cardId)
        {
            return IsType<Teamup>(cardId);
        }

        public bool IsTeamup(Entity card)
        {
            return card.HasComponent<Teamup>();
        }

       

        /// <summary>
        /// A card counts only if it has a PrimarySuperpower component and its Card Guid is in the
        /// SuperpowerCardIds of the hero linked to the player entity; for example, a
        /// PrimarySuperpower card with Guid 7 is rejected when that hero lists only 3 and 5.
        /// </summary>
        public virtual bool IsPrimarySuperPowerForPlayer(int cardId, int playerId, HeroDataService heroDataService)
        {
            string heroId = PlayerUtils.GetHeroIdFromPlayer(this.EntityModel.GetEntityById(playerId));
            HeroConfig heroData = heroDataService.GetHero(heroId);
            Entity card = this.EntityModel.GetEntityById(cardId);
            int card_guid = card.GetComponent<Card>().Guid;
            var primarySuperpowerIds = heroData.SuperpowerCardIds;
            return card.HasComponent<PrimarySuperpower>() && primarySuperpowerIds.Contains(card_guid);
        }

        public virtual bool IsRarity(int cardId, RarityValue rarityValue)
        {
            var entity = this.EntityModel.GetEntityById(cardId);
            // A missing entity gives false instead of throwing, and so does an entity with no
            // Rarity component.
            if (entity == null)
            {
                return false;
            }

            var rarityComponent = entity.GetComponent<Rarity>();

            return rarityComponent != null && rarityComponent.Value == rarityValue;
        }

        public virtual bool IsType<T>(int cardId) where T : Component
        {
            return EntityUtils.IsType<T>(cardId, this.EntityModel);
        }

        protected virtual bool IsType<T>(Entity entity) where T : Component
        {
            return EntityUtils.IsType<T>(entity);
        }

        public virtual FactionType GetFactionType(int cardId)
        {
            return FactionUtils.GetFactionType(this.EntityModel, cardId);
        }

        public int GetCardHealth(int cardId)
        {
            int health = 0;
            Entity card = this.EntityModel.GetEntityById(cardId);
            // A card with no Health component reads as 0 health instead of failing; the value
            // comes from CalculateHealth, not from a stored field.
            if (card.HasComponent<Health>())
            {
                health = card.GetComponent<Health>().CalculateHealth();
            }
            return health;
        }

        public int GetCardAttack(int cardId)
        {
            int attack = 0;
            Entity card = this.EntityModel.GetEntityById(cardId);
            // A card with no Attack component reads as 0 attack, so callers cannot tell a
            // zero-attack card from one that has no attack at all.
            if (card.HasComponent<Attack>())
            {
                attack = card.GetComponent<Attack>().CalculateAttack();
            }
            return attack;
        }
    }
}
