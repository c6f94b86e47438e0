/*
 * Handles a mulligan of a card from the opening hand. The handler finds the card's owner from its
 * Owner component, removes the card's InitialDraw marker and adds a history record naming the card
 * and player. It then queues two effects to run after the current effect group: a draw from the
 * owner's deck into their hand, then a return of the card to the top of that deck. Resolving these
 * effects is left to the effect collection.
 */
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class MulliganSystem : EffectSystem
    {
        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public EffectCollection EffectCollection { private get; set; }

        [Inject]
        public EntityModel EntityModel { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<MulliganEffect>(ProcessEffect);
        }

        /// <summary>
        /// The mulliganed card loses InitialDraw and a replacement is drawn. Then the card goes
        /// back on top of its owner's deck.
        /// </summary>
        public void ProcessEffect(MulliganEffect effect)
        {
            int cardId = effect.TargetId;
            Entity cardEntity = this.EntityModel.GetEntityById(cardId);
            int playerId = cardEntity.GetComponent<Owner>().OwnerId;

            cardEntity.RemoveComponent<InitialDraw>();
            this.RecordMulligan(cardId, playerId);
            // Both effects are added after the current group. The draw is added first, so the
            // returned card cannot be drawn straight back.
            this.AddDrawCardEffect(playerId);
            this.AddReturnCardEffect(cardId);
        }

        private void RecordMulligan(int cardId, int playerId)
        {
            MulliganCardRecord record = History.AddRecord<MulliganCardRecord>();
            // The record keeps the card and its owner under separate keys, so both can be read
            // back from history.
            record.SetValue(RecordKey.CardEntityId, cardId);
            record.SetValue(RecordKey.PlayerEntityId, playerId);
        }

        private void AddReturnCardEffect(int cardId)
        {
            var returnCardToDeckEffect = InstanceManager.Acquire<ReturnCardToPlayersDeckEffect>(true);
            returnCardToDeckEffect.TargetId = cardId;
            // Top is the position the next draw takes from, which is why the queued draw must come
            // first.
            returnCardToDeckEffect.DeckPosition = DeckPosition.Top;
            this.EffectCollection.AddAfterCurrentGroup(new Effect[]{returnCardToDeckEffect});
        }

        private void AddDrawCardEffect(int cardOwnerId)
        {
            var cardOwnerEntity = EntityModel.GetEntityById(cardOwnerId);
            // Deck and hand are both looked up from the owner's player entity, so the replacement
            // always goes to the same player who mulliganed.
            var deck = PlayerUtils.GetDeckEntityFromPlayer(cardOwnerEntity, EntityModel);

            var hand = PlayerUtils.GetHandEntityFromPlayer(cardOwnerEntity, EntityModel);
            
            var drawCardEffect = InstanceManager.Acquire<DrawCardEffect>(true);
            drawCardEffect.DeckId = deck.Id;
            drawCardEffect.HandId = hand.Id;
            this.EffectCollection.AddAfterCurrentGroup(new Effect[]{drawCardEffect});
        }
    }
}
