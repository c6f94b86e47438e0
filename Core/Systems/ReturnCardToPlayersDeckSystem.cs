/*
 * Handles ReturnCardToPlayersDeckEffect. The card's owner leads to that player's deck and discard
 * pile, and the card is inserted into the deck's OrderedCardPool at DeckPosition. It is then
 * removed from its lane, its containing hand and the owner's discard pile. A
 * CardReturnedToPlayersDeckRecord is written, and the card is reset at the end.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class ReturnCardToPlayersDeckSystem : EffectSystem
    {
        [Inject] public DeckModifier DeckModifier { private get; set; }
        [Inject] public DiscardPileModifier DiscardPileModifier { private get; set; }
        [Inject] public HandModifier HandModifier { private get; set; }
        [Inject] public LaneModifier LaneModifier { private get; set; }
        [Inject] public CardResetter CardResetter { private get; set; }
        [Inject] public EntityModel Model { private get; set; }
        [Inject] public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ReturnCardToPlayersDeckEffect>(ProcessEffect);
        }

        public void ProcessEffect(ReturnCardToPlayersDeckEffect effect)
        {
            var card = Model.GetEntityById(effect.TargetId);
            var player = GetPlayerForCard(card);
            var deck = GetDeckForPlayer(player);
            var playerDeck = deck.GetComponent<OrderedCardPool>();
            var discardPile = GetDiscardPileForPlayer(player);
            
            // The deck insert comes first, and all three removals run every time without checking
            // where the card was.
            DeckModifier.AddCardAt(card, playerDeck, effect.DeckPosition);
            LaneModifier.RemoveCardFromLane(card.Id);
            HandModifier.RemoveCardFromContainingHand(card.Id);
            DiscardPileModifier.RemoveCard(card.Id, discardPile.Id);

            RecordHistory(effect, deck.Id);
            
            // The reset runs only after the record has been written.
            CardResetter.Reset(card);
        }

        /// <summary>
        /// Returns null for a card without an Owner, and GetDeckForPlayer returns null for a player
        /// without a DeckAssociation. ProcessEffect uses both results unchecked, so a returned card
        /// needs an owner with deck and discard pile associations.
        /// </summary>
        private Entity GetPlayerForCard(Entity card)
        {
            var owner = card.GetComponent<Owner>();

            if (owner != null)
            {
                return Model.GetEntityById(owner.OwnerId);
            }

            return null;
        }
        
        private Entity GetDeckForPlayer(Entity player)
        {
            var playerDeck = player.GetComponent<DeckAssociation>();

            if (playerDeck != null)
            {
                return Model.GetEntityById(playerDeck.DeckEntityId);
            }

            return null;
        }
        
        /// <summary>
        /// Unlike the deck lookup, this one has no null branch.
        /// </summary>
        private Entity GetDiscardPileForPlayer(Entity player)
        {
            var discardPile = player.GetComponent<DiscardPileAssociation>();

            return Model.GetEntityById(discardPile.DiscardPileId);
        }

        private void RecordHistory(ReturnCardToPlayersDeckEffect effect, int deckId)
        {
            var record = History.AddRecord<CardReturnedToPlayersDeckRecord>();
            record.CardId = effect.TargetId;
            record.DeckId = deckId;
        }
    }
}
