/*
 * Handles a card draw by creating a new dummy card instead of taking one from a deck. It puts the
 * card into the hand named by the effect and writes a DrawCardRecord to history.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Core.Systems.Utilities;
    using BravoNor.Core.Utilities;
    using BravoNor.Engine;
    using BravoNor.Engine.Effects;
    using BravoNor.Engine.Records;

    public class DummyDrawCardSystem : EffectSystem
    {
        [Inject]
        public EntityModel Entities { private get; set; }

        [Inject]
        public HandModifier HandModifier { private get; set; }

        [Inject]
        public History History { private get; set; }

        [Inject]
        public DummyCardFactory DummyCardFactory { private get; set; }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DrawCardEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(DrawCardEffect effect)
        {
            Entity card = this.DummyCardFactory.CreateDummyCard();
            Entity handEntity = this.Entities.GetEntityById(effect.HandId);
            this.HandModifier.AddCard(handEntity, card);
            // Runs after the card is in the hand, so the recorded id refers to a card already
            // placed.
            this.RecordCardWasDrawn(card, effect);
        }

        private void RecordCardWasDrawn(Entity card, DrawCardEffect effect)
        {
            // DrawnCardId is set before SetDataFromEffect so the record picks up the new card's
            // id.
            effect.DrawnCardId = card.Id;
            DrawCardRecord record = this.History.AddRecord<DrawCardRecord>();
            record.SetDataFromEffect(effect);
        }
    }
}
