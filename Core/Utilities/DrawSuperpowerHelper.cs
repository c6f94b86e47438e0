/*
 * Moves the next card from an ordered superpower pool into a hand and writes a history record of
 * the draw. Separate checks report whether the pool has any cards and whether the hand can take
 * one. DrawSuperpower performs neither check itself, so callers gate it with CanDrawFromPool and
 * CanAcceptCardInHand.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Records;
using strange.extensions.injector.api;

namespace BravoNor.Core.Utilities
{
    public class DrawSuperpowerHelper
    {
        [Inject]
        public EntityModel Entities { private get; set; }
        
        [Inject]
        public HandModifier HandModifier { private get; set; }
        
        [Inject]
        public SuperpowerPoolModifier SuperpowerPoolModifier { private get; set; }
        
        [Inject]
        public History History { private get; set; }
        
        [Inject]
        public PooledCardRetriever CardRetriever { private get; set; }                
        
        public virtual Entity DrawSuperpower(Entity poolEntity, Entity handEntity, bool isBlock)
        {
            var orderedPool = poolEntity.GetComponent<OrderedCardPool>();
            // The card retriever picks which card is next from the pool's ordered entries.
            var drawnCard = CardRetriever.GetNextCard(orderedPool);
            // The record's player id comes from the drawn card's Owner component, not from the
            // hand or the pool.
            var playerId = drawnCard.GetComponent<Owner>().OwnerId;
            MoveCardFromPoolToHand(drawnCard, poolEntity, handEntity);
            RecordCardWasDrawn(drawnCard, handEntity.Id, poolEntity.Id, playerId, isBlock);
            return drawnCard;
        }

        /// <summary>
        /// Returns 0 for a null entity or one without OrderedCardPool, so CanDrawFromPool reports
        /// false for such entities instead of throwing.
        /// </summary>
        public int GetNumCardsInPool(Entity poolEntity)
        {
            if (!IsValidPool(poolEntity))
            {
                return 0;
            }
            return poolEntity.GetComponent<OrderedCardPool>().Entries.Count;
        }

        bool IsValidPool(Entity poolEntity)
        {
            return poolEntity != null && poolEntity.HasComponent<OrderedCardPool>();
        }

        public virtual bool CanDrawFromPool(Entity poolEntity)
        {
            return GetNumCardsInPool(poolEntity) > 0;
        }

        /// <summary>
        /// A hand is refused when the entity is missing or has no Hand component, when it already
        /// holds a SuperBlockCard, or when it is full. Through this check a hand therefore gets at
        /// most one superblock card at a time.
        /// </summary>
        public virtual bool CanAcceptCardInHand(Entity handEntity)
        {
            if (!IsValidHand(handEntity))
            {
                return false;
            }
            var hand = handEntity.GetComponent<Hand>();
            if (AlreadyHasSuperBlockCard(hand))
            {
                return false;
            }
            return hand.ContainsLessThanMaximum();
        }

        static bool IsValidHand(Entity handEntity)
        {
            return handEntity != null && handEntity.HasComponent<Hand>();
        }

        bool AlreadyHasSuperBlockCard(Hand hand)
        {
            foreach (var cardId in hand.CardIds)
            {
                if (Entities.GetEntityById(cardId).HasComponent<SuperBlockCard>())
                {
                    return true;
                }
            }
            return false;
        }

        void MoveCardFromPoolToHand(Entity card, Entity pool, Entity hand)
        {
			// The card leaves the pool through SuperpowerPoolModifier and enters the hand through
			// HandModifier, not by editing the components directly.
			SuperpowerPoolModifier.RemoveCard(card.Id, pool.Id);
            HandModifier.AddCard(hand, card);
        }
        
        void RecordCardWasDrawn(Entity card, int handId, int poolId, int playerId, bool isBlock)
        {
            // The record is added after the move, and isBlock is passed through from the caller
            // unchanged.
            var record = History.AddRecord<DrawCardFromSuperpowerPoolRecord>();
            record.Card = CardIdData.CreateFromEntity(card);
            record.HandId = handId;
            record.PoolId = poolId;
            record.PlayerId = playerId;
            record.IsBlock = isBlock;
        }
    }
}
