/*
 * Resolves a draw from a card subset into a hand. A hand with room gets a card whose guid comes
 * from the subset finder; the card is created with its default owner, added to the hand, stored as
 * DrawnCardId and logged as a draw record in the history. A full hand or a subset with no match
 * cancels the effect instead, so no card is added and no record is written.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;
    using BravoNor.Engine.Records;

    public class DrawCardFromSubsetSystem : EffectSystem
    {
        [Inject]
        public CardEntityFactory CardFactory
        {
            private get;
            set;
        }

        [Inject]
        public EntityModel Model
        {
            private get;
            set;
        }

        [Inject]
        public HandModifier HandModifier
        {
            private get;
            set;
        }

        [Inject]
        public History History
        {
            private get;
            set;
        }

        [Inject]
        public CardFromSubsetFinder CardFromSubsetFinder
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            // The delegate is what reaches ProcessEffect, which is private.
            router.RegisterForEffect<DrawCardFromSubsetEffect>(this.ProcessEffect);
        }

        /// <summary>
        /// A full hand cancels the draw, so no card is created.
        /// </summary>
        private void ProcessEffect(DrawCardFromSubsetEffect effect)
        {
            Entity handEntity = this.Model.GetEntityById(effect.HandId);

            // Room for at least one more card is needed: with a maximum of ten, a hand of nine
            // draws and a hand of ten cancels.
            if (handEntity.GetComponent<Hand>().ContainsLessThanMaximum())
            {
                this.DrawCard(effect, handEntity);
            }
            else
            {
                effect.Cancel();
            }
        }
        
        /// <summary>
        /// A finder result of -1 means no card matches the subset, and this method then returns
        /// null.
        /// </summary>
        private Entity CreateCard(DrawCardFromSubsetEffect effect)
        {
            int cardGuid = this.CardFromSubsetFinder.FindCard(effect.Subset);

            if (cardGuid != -1)
            {
                return this.CardFactory.CreateCardEntityWithDefaultOwner(cardGuid);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Cancelled when nothing matches, so later handlers see no drawn card.
        /// </summary>
        private void DrawCard(DrawCardFromSubsetEffect effect, Entity handEntity)
        {
            Entity cardEntity = this.CreateCard(effect);
            
            if (cardEntity != null)
            {
                this.AddCardToHand(effect, handEntity, cardEntity);
            }
            else
            {
                effect.Cancel();
            }
        }

        private void AddCardToHand(DrawCardFromSubsetEffect effect, Entity handEntity, Entity cardEntity)
        {
            // Only reached with a non-null card, so the hand and the record never get a missing
            // card.
            this.HandModifier.AddCard(handEntity, cardEntity);

            // DrawnCardId is set before recording, so the effect and the record agree.
            effect.DrawnCardId = cardEntity.Id;

            this.RecordCardWasDrawn(effect, cardEntity);
        }

        private void RecordCardWasDrawn(DrawCardFromSubsetEffect effect, Entity cardEntity)
        {
            // The record names the card, the receiving hand and, through SetDefaultIdsFromEffect,
            // the ids the effect carries.
            DrawCardRecord record = this.History.AddRecord<DrawCardRecord>();
            record.Card = CardIdData.CreateFromEntity(cardEntity);
            record.HandId = effect.HandId;
            record.SetDefaultIdsFromEffect(effect);
        }
    }
}
