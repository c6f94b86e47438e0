/*
 * Queues a DeathByDeckEffect into the current effect group when a card draw finds the deck at or
 * below its minimum size. The handler does not stop or change the draw itself.
 */
namespace BravoNor.Core.Systems
{
    using BravoNor.Engine;
    using BravoNor.Engine.Components;
    using BravoNor.Engine.Effects;

    public class DieOnDrawSystem : EffectSystem
    {
        [Inject]
        public EntityModel Entities
        {
            private get;
            set;
        }

        [Inject]
        public InstanceManager Instances
        {
            private get;
            set;
        }

        [Inject]
        public EffectCollection Effects
        {
            private get;
            set;
        }

        public void RegisterEffectHandlers(EffectRouter router)
        {
            router.RegisterForEffect<DrawCardEffect>(this.ProcessEffect);
        }

        public void ProcessEffect(DrawCardEffect effect)
        {
            // Both components are read from the entity named by DeckId; a missing entity or
            // component would throw here.
            Entity deckEntity = this.Entities.GetEntityById(effect.DeckId);
            Deck deck = deckEntity.GetComponent<Deck>();
            OrderedCardPool pool = deckEntity.GetComponent<OrderedCardPool>();
            if (!this.HasCardsInDeck(deck, pool))
            {
                this.AddDeathByDeckEffect();
            }
        }

        private void AddDeathByDeckEffect()
        {
            // The death effect is taken from the pool and added with no fields set.
            DeathByDeckEffect deathEffect = this.Instances.Acquire<DeathByDeckEffect>();
            this.Effects.AddToCurrentGroup(deathEffect);
        }

        /// <summary>
        /// Strictly greater: with MinimumSize 0, an empty pool (0 &gt; 0 is false) counts as no
        /// cards, while one entry counts as having cards.
        /// </summary>
        private bool HasCardsInDeck(Deck deck, OrderedCardPool pool)
        {
            return pool.Entries.Count > deck.MinimumSize;
        }
    }
}
