/*
 * Creates a card entity from a guid and tries to place it in the lane given by the effect's
 * target. A CreateCardEffect supplies the guid directly, while a CreateCardFromSubsetEffect first
 * asks a finder for one, where -1 means none was found. The card is created with its default
 * owner, and a LanePlacementData is built for that owner and lane. The validator then decides
 * whether the card is played or the new entity is destroyed. A played card is placed in the lane,
 * a CreatedCardEffect is queued into the current effect group, a FaceDown component is added if
 * requested, and a history record is written.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Core.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Components.Data;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Queries;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
    public class CreateCardSystem : EffectSystem
    {
        [Inject]
        public CardEntityFactory CardFactory { private get; set; }

        [Inject]
        public LaneModifier LaneModifier { private get; set; }

        [Inject]
        public History History { private get; set; }

        [Inject]
        public EntityUtils EntityUtils { private get; set; }

        [Inject]
        public EntityDestroyer EntityDestroyer { private get; set; }

        [Inject]
        public CreateCardValidator Validator { private get; set; }

        [Inject]
        public CardFromSubsetFinder CardFromSubsetFinder { private get; set; }

        [Inject]
        public InstanceManager InstanceManager { private get; set; }

        [Inject]
        public EffectCollection EffectCollection { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<CreateCardEffect>(ProcessEffect);
            router.RegisterForEffect<CreateCardFromSubsetEffect>(ProcessEffect);
        }

        private void ProcessEffect(CreateCardFromSubsetEffect effect)
        {
            int newCardGuid = CardFromSubsetFinder.FindCard(effect.Subset, effect.TargetId);
            // A result of -1 means no card matched the subset and target, so nothing is created
            // and no record is written.
            if (newCardGuid != -1)
                CreateCard(effect, newCardGuid, effect.ForceFaceDown);
        }

        private void ProcessEffect(CreateCardEffect effect)
        {
            CreateCard(effect, effect.CardGuid, effect.ForceFaceDown);
        }

        private void CreateCard(Effect effect, int cardGuid, bool forceFaceDown)
        {
            var card = CardFactory.CreateCardEntityWithDefaultOwner(cardGuid);
            // A null card ends processing with no placement, destruction or record.
            if (card == null) return;

            var ownerId = EntityUtils.GetOwnerId(card);
            var data = new LanePlacementData
            {
                CardId = card.Id,
                LaneId = effect.TargetId,
                PlayerId = ownerId,
                OrderInLane = GetOrderInLaneForCard(card),
            };

            PlayOrDestroyCard(effect, card, data, forceFaceDown);
        }

        /// <summary>
        /// Cards with CreateInFront get order 0 and all others get 1. For example, a created card
        /// with CreateInFront asks for the front of the lane, and one without it asks for position
        /// 1.
        /// </summary>
        private int GetOrderInLaneForCard(Entity cardEntity)
        {
            if (cardEntity.HasComponent<CreateInFront>())
                return 0;

            return 1;
        }

        private void PlayOrDestroyCard(Effect effect, Entity cardEntity, LanePlacementData placement, bool forceFaceDown)
        {
            // When the placement is rejected, the newly created entity is destroyed, and no
            // CreatedCardEffect or record is produced for it.
            if (Validator.CanPlayCard(placement))
                PlayCard(effect, cardEntity, placement, forceFaceDown);
            else
                EntityDestroyer.DestroyEntity(cardEntity);
        }

        private void PlayCard(Effect effect, Entity cardEntity, LanePlacementData placement, bool forceFaceDown)
        {
            // Placement runs before the record is written, so the position that
            // RecordCardWasCreatedInLane reads afterwards comes from the lane after the card was
            // played.
            LaneModifier.PlayCardInLane(placement);
            AddCreatedCardEffect(cardEntity, effect);
            if (forceFaceDown)
            {
                cardEntity.AddComponent<FaceDown>();
            }
            RecordCardWasCreatedInLane(effect, cardEntity, forceFaceDown);
        }

        private void AddCreatedCardEffect(Entity cardEntity, Effect sourceEffect)
        {
            var createdEffect = InstanceManager.Acquire<CreatedCardEffect>();
            // SourceId is taken from the original effect rather than from the card; the new card
            // is the target.
            createdEffect.SourceId = sourceEffect.SourceId;
            createdEffect.TargetId = cardEntity.Id;
            EffectCollection.AddToCurrentGroup(createdEffect);
        }

        private void RecordCardWasCreatedInLane(Effect effect, Entity cardEntity, bool isFaceDown)
        {
            var record = History.AddRecord<CreateCardInLaneRecord>();
            record.TargetId = effect.TargetId;
            record.SourceId = effect.SourceId;
            record.EffectEntityId = effect.EffectEntityId;
            record.Card = CardIdData.CreateFromEntity(cardEntity);
            // The recorded order is read from the lane itself. It can therefore differ from the 0
            // or 1 hint that was passed in the placement data.
            record.OrderInLane = EntityUtils.GetPositionInLane(cardEntity.Id);
            record.IsFaceDown = isFaceDown;
        }
    }
}
