/*
 * Turns card data into live entities in the injected EntityModel. Card data is looked up by id
 * through CardDataProvider. The copier then either builds a new entity from the data's EntityId or
 * fills an existing one. The "WithDefaultOwner" variants run the same path and then hand the
 * entity to DefaultOwnerAssigner. GetBackingEntity uses the same lookup but asks the copier for
 * its backing entity instead of making a copy.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Dtos;

namespace BravoNor.Core.Utilities
{
    public class CardEntityFactory
    {
        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public CardDataProvider CardDataProvider { private get; set; }

        [Inject]
        public DefaultOwnerAssigner DefaultOwnerAssigner { private get; set; }

        [Inject]
        public CardDataCopier Copier { private get; set; }

        /// <summary>
        /// Returns null when the provider has no data for cardId. It never throws for an unknown
        /// id.
        /// </summary>
        public virtual Entity CreateCardEntity(int cardId)
        {
            var source = LoadEntityData(cardId);
            if (source == null)
            {
                return null;
            }

            return CreateCardEntity(source);
        }

        public virtual Entity CreateCardEntity(CardData cardData)
        {
            // Only cardData.EntityId is passed on. The copier builds the entity from that id,
            // using Model and Instances, rather than from the CardData fields.
            return Copier.CreateEntity(cardData.EntityId, Model, Instances);
        }

        public virtual Entity CreateCardEntityWithDefaultOwner(int cardId)
        {
            // When cardId has no data, entity is null, and that null is still passed to the owner
            // assigner and returned.
            var entity = CreateCardEntity(cardId);
            DefaultOwnerAssigner.AssignDefaultOwner(entity);
            return entity;
        }

        public virtual Entity CreateCardEntityWithDefaultOwner(CardData cardData)
        {
            var entity = CreateCardEntity(cardData);
            DefaultOwnerAssigner.AssignDefaultOwner(entity);
            return entity;
        }

        /// <summary>
        /// Fills the caller's entity in place rather than creating a new one. There is no null
        /// check on the looked-up data, so cardId must have card data.
        /// </summary>
        protected virtual void LoadCardEntity(int cardId, Entity entity)
        {
            var source = LoadEntityData(cardId);
            Copier.PopulateEntity(source.EntityId, entity, Model, Instances);
        }

        public virtual void LoadCardEntityWithDefaultOwner(int cardId, Entity entity)
        {
            // The data is copied into the entity first, and only then is the default owner
            // assigned.
            LoadCardEntity(cardId, entity);
            DefaultOwnerAssigner.AssignDefaultOwner(entity);
        }

        /// <summary>
        /// Returns null when no card data exists for the id. Otherwise it returns the copier's
        /// backing entity for the data's EntityId.
        /// </summary>
        public Entity GetBackingEntity(int cardGuid)
        {
            var source = LoadEntityData(cardGuid);
            if (source == null)
            {
                return null;
            }

            return Copier.GetBackingEntity(source.EntityId);
        }

        /// <summary>
        /// A single lookup point, shared by every public path. It returns the provider's result, or
        /// null when the provider has none.
        /// </summary>
        CardData LoadEntityData(int cardId)
        {
            var source = CardDataProvider.GetCardData(cardId);
            if (source == null)
            {
                return null;
            }

            return source;
        }
    }
}
