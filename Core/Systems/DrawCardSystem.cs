/*
 * Draws one card per DrawCardEffect. The deck and hand are looked up by the effect's ids. If the
 * deck's pool holds more entries than the deck minimum and the hand is below its maximum, the next
 * pooled card is moved from deck to hand and recorded. Otherwise the effect is cancelled.
 */
using BravoNor.Core.Systems.Utilities;
using BravoNor.Engine;
using BravoNor.Engine.Components;
using BravoNor.Engine.Effects;
using BravoNor.Engine.Records;

namespace BravoNor.Core.Systems
{
	public class DrawCardSystem : EffectSystem
	{
		[Inject]
		public EntityModel Entities { private get; set; }

		[Inject]
		public HandModifier HandModifier { private get; set; }

		[Inject]
		public DeckModifier DeckModifier { private get; set; }

		[Inject]
		public History History { private get; set; }

		[Inject]
		public PooledCardRetriever CardRetriever { private get; set; }

		public void RegisterEffectHandlers(EffectRouter router)
		{
			router.RegisterForEffect<DrawCardEffect>(ProcessEffect);
		}

		public void ProcessEffect(DrawCardEffect effect)
		{
			Entity deckEntity = Entities.GetEntityById(effect.DeckId);
			var deck = deckEntity.GetComponent<Deck>();
			var pool = deckEntity.GetComponent<OrderedCardPool>();

			Entity handEntity = Entities.GetEntityById(effect.HandId);
			var hand = handEntity.GetComponent<Hand>();
			if (CanDraw(deck, pool, hand))
			{
				Entity card = CardRetriever.GetNextCard(pool);
				MoveCardFromDeckToHand(card, deckEntity, handEntity);
				RecordCardWasDrawn(card, effect);
			}
			else
			{
				effect.Cancel();
			}
		}

		private bool CanDraw(Deck deck, OrderedCardPool pool, Hand hand)
		{
			// The comparison is strict, so the minimum itself is never drawn into. For example,
			// with MinimumSize 5, a pool of 6 entries draws, while a pool of 5 cancels.
			return pool.Entries.Count > deck.MinimumSize && hand.ContainsLessThanMaximum();
		}

		private void MoveCardFromDeckToHand(Entity card, Entity deck, Entity hand)
		{
			DeckModifier.RemoveCard(card.Id, deck.Id);
			HandModifier.AddCard(hand, card);
		}

		private void RecordCardWasDrawn(Entity card, DrawCardEffect effect)
		{
			// The drawn card's id is written back onto the effect before SetDataFromEffect copies
			// the effect's data, so both the effect and the record carry it.
			effect.DrawnCardId = card.Id;
			DrawCardRecord record = History.AddRecord<DrawCardRecord>();
			record.Card = CardIdData.CreateFromEntity(card);
			record.SetDataFromEffect(effect);
		}
	}
}
