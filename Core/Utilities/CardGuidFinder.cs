/*
 * Resolves a card entity, or an entity id, to the card's GUID through Card.GetGuid. It returns -1
 * when the id does not resolve to an entity.
 */
using BravoNor.Engine;
using BravoNor.Engine.Components;

namespace BravoNor.Core.Utilities
{
    public class CardGuidFinder
    {
        [Inject]
        public EntityModel Model { private get; set; }

        /// <summary>
        /// The id is resolved through Model. A missing entity reaches the overload below as null,
        /// which yields -1.
        /// </summary>
        public virtual int GetAssetId(int cardEntityId)
        {
            var cardEntity = Model.GetEntityById(cardEntityId);
            return GetAssetId(cardEntity);
        }

        public virtual int GetAssetId(Entity cardEntity)
        {
            return cardEntity == null ? -1 : Card.GetGuid(cardEntity);
        }
    }
}
