/*
 * Moves a card from a lane back to its owner's hand. A card without a LaneElement, or one already
 * MarkedForDeath, is refused and the effect is cancelled. Otherwise the card is added to the
 * owner's hand, removed from its lane, recorded with hand and lane ids, and finally reset.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class ReturnToHandFromPlaySystem : EffectSystem
    {
        [Inject]
        public HandModifier HandModifier { private get; set; }

        [Inject]
        public LaneModifier LaneModifier { private get; set; }

        [Inject]
        public CardResetter CardResetter { private get; set; }

        [Inject]
        public EntityModel Model { private get; set; }

        [Inject]
        public History History { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<ReturnToHandFromPlayEffect>(ProcessEffect);
        }

        public void ProcessEffect(ReturnToHandFromPlayEffect effect)
        {
            Entity card = this.Model.GetEntityById(effect.TargetId);

            if (IsValidTarget(card))
            {
                this.ReturnCardToHand(card, effect);
            }
            else
            {
                // A cancelled effect leaves the card where it is and writes no record.
                effect.Cancel();
            }
        }

        private void ReturnCardToHand(Entity card, Effect effect)
        {
            var player = this.GetPlayerForCard(card);
            var hand = PlayerUtils.GetHandEntityFromPlayer(player, this.Model);
            // Only the first lane id is kept. It is read before RemoveCardFromLane runs, so the
            // record still knows where the card came from.
            var laneId = card.GetComponent<LaneElement>().LaneIds[0];
            this.HandModifier.AddCard(hand, card);
            this.LaneModifier.RemoveCardFromLane(card.Id);
            this.AddRecord(hand.Id, laneId, effect);
            // The reset comes last, after the record has taken its ids from the effect.
            this.CardResetter.Reset(card);
        }

        private static bool IsValidTarget(Entity card)
        {
            return card.HasComponent<LaneElement>() && !card.HasComponent<MarkedForDeath>();
        }

        private Entity GetPlayerForCard(Entity card)
        {
            // Without an Owner component the result is null, and ReturnCardToHand passes that
            // straight to GetHandEntityFromPlayer.
            Owner owner = card.GetComponent<Owner>();
            if (owner != null)
            {
                return this.Model.GetEntityById(owner.OwnerId);
            }
            return null;
        }

        private void AddRecord(int handId, int laneId, Effect effect)
        {
            var record = History.AddRecord<ReturnToHandFromPlayRecord>();
            record.SetValue(RecordKey.HandEntityId, handId);
            record.SetValue(RecordKey.LaneId, laneId);
            record.SetDefaultIdsFromEffect(effect);
        }
    }
}
