/*
 * Turns cards in play into queued discard work. Each card is marked MarkedForDeath and Dead, and
 * its owner's discard pile is found through its Owner component and the owner's
 * DiscardPileAssociation. A pooled DiscardFromPlayEffect and a pooled MoveToDiscardPileEffect are
 * then acquired and added after the current effect group, in that order. The batch method first
 * sorts the list with LocationSorter, so the effects are queued in that sorted order.
 */
using System.Collections.Generic;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using strange.extensions.injector.api;

namespace BravoNor.Core.Systems.Utilities
{
    public class CardInPlayDiscarder
    {
        [Inject]
        public EntityModel Entities { private get; set; }

        [Inject]
        public EffectCollection Effects { private get; set; }

        [Inject]
        public InstanceManager Instances { private get; set; }

        [Inject]
        public LocationSorter LocationSorter { private get; set; }


        public virtual void CreateAndQueueDiscardEffects(List<Entity> cardsToDiscard)
        {
            // Sorts the caller's list in place, so the caller sees the reordered list afterwards.
            ListSorter.Sort(cardsToDiscard, LocationSorter);

            foreach (Entity cardToDiscard in cardsToDiscard)
            {
                CreateAndQueueDiscardEffect(cardToDiscard);
            }
        }

        public virtual void CreateAndQueueDiscardEffect(Entity cardToDiscard)
        {
            AddDeathComponents(cardToDiscard);
            int discardPileId = GetDiscardPileId(cardToDiscard);

            Effect discardEffect = CreateDiscardEffect(cardToDiscard.Id);
            Effect moveEffect = CreateMoveEffect(cardToDiscard.Id, discardPileId);

            Effects.AddAfterCurrentGroup(discardEffect);
            Effects.AddAfterCurrentGroup(moveEffect);
        }

        private int GetDiscardPileId(Entity cardToDiscard)
        {
            Entity owner = FindOwner(cardToDiscard);
            return FindDiscardPileForOwner(owner);
        }

        private static void AddDeathComponents(Entity cardToDiscard)
        {
            // GetOrAdd tolerates a card that is already marked for death, while Dead is added
            // unconditionally.
            cardToDiscard.GetOrAddComponent<MarkedForDeath>();   
            cardToDiscard.AddComponent<Dead>();
        }

        private Effect CreateDiscardEffect(int cardId)
        {
            Effect discardEffect = Instances.Acquire<DiscardFromPlayEffect>();
            discardEffect.TargetId = cardId;
            return discardEffect;
        }

        private Effect CreateMoveEffect(int cardId, int disardPileId)
        {
            MoveToDiscardPileEffect moveEffect = Instances.Acquire<MoveToDiscardPileEffect>();
            moveEffect.TargetId = cardId;
            moveEffect.DiscardPileId = disardPileId;
            return moveEffect;
        }

        private Entity FindOwner(Entity card)
        {
            Owner ownerComp = card.GetComponent<Owner>();
            // The card must have an Owner component, and the owner entity must carry
            // DiscardPileAssociation for FindDiscardPileForOwner to succeed.
            return Entities.GetEntityById(ownerComp.OwnerId);
        }
        
        private int FindDiscardPileForOwner(Entity player)
        {
            return player.GetComponent<DiscardPileAssociation>().DiscardPileId;
        }
    }
}
